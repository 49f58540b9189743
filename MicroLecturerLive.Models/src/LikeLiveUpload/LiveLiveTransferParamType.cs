/*
 * Middleware request kinds numbered 0 to 8: listing, cancelling, re-uploading and uploading files
 * for lives and double classes, a status notice, and Exit.
 */
#pragma warning disable CS1591
namespace MicroLecturerLive.Models.LikeLiveUpload
{
    /// <summary>
    /// 传输参数类型
    /// </summary>
    public enum LiveLiveTransferParamType
    {
        GetLiveFileList = 0,

        GetDoubleClassFileList = 1,

        CancelUploadFile = 2,

        ReUploadFile = 3,

        UploadLikeLiveFile = 4,

        NotifyStatus = 5,

        UploadLiveFile = 6,

        UploadDoubleClassFile = 7,

        Exit = 8
    }
}
