using System.ComponentModel;

namespace Common.IM.Enums
{
    /// <summary>
    /// 项目内约定的IM指令类型
    /// </summary>
    public enum ServerCommandType
    {

        /// <summary> 进群 </summary>
        [Description("JOINED_GROUP")]
        JoinGroup = 0,

        /// <summary> 开始录制 </summary>
        [Description("START_LIVE")]
        StartLive = 1,

        /// <summary> 结束录制 </summary>
        [Description("END_LIVE")]
        EndLive = 2,

        /// <summary> 停止播放 </summary>
        [Description("STOP_LIVE")]
        StopLive = 3,

        /// <summary> 签到 </summary>
        [Description("ATTENDANCE_SIGN_IN")]
        ClassRoomAttendance = 4
    }



}
