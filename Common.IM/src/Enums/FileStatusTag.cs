/*
 * File status tags stored as uint and numbered 0 to 2.
 */
namespace Common.IM.Enums
{
    public enum FileStatusTag : uint
    {
        Show = 0,
        Send = 1,
        Recived = 2
    }
}
