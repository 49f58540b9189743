/*
 * Numeric result codes: 0 is error, 1 is success, and codes from 1000 name specific file problems.
 */
namespace CommonLibrary.CefSharp
{
    public enum SendCode
    {
        Error = 0,
        Success = 1,
        FileOutSize = 1000,
        InvalidMp4File = 1001,
    }
}
