#pragma warning disable CS1591

namespace MicroLecturerLive.Models.Enums
{
    /// <summary>
    /// 当前参与直播/课程用户的在线状态
    /// </summary>
    public enum LiveUserOnlineStatus
    {
        //在线
        Online = 1,
        //离线
        Offline = 2
    }
}
