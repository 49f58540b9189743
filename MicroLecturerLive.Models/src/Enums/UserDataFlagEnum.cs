/*
 * Marks user data as pusher (0) or player (1).
 */
namespace MicroLecturerLive.Models.Enums
{
    public enum UserDataFlagEnum
    {
        PusherFlag = 0,  // 上传标志
        PlayerFlag = 1  // 播放标志
    }
}
