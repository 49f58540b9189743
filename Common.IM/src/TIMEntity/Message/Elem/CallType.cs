/*
 * Two enums for calls: CallType separates audio from video, and CallStatus tracks a call's
 * progress, each member with a Chinese Description.
 */
using System.ComponentModel;

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// Numbering starts at 1, so the default zero value matches no named member.
    /// </summary>
    public enum CallType
    {
        [Description("语音")]
        AudioCall = 1,//'语音'
        [Description("视频")]
        VideoCall=2,// '视频'
    }
    public enum CallStatus
    {
        [Description("呼叫中...")]
        Dialing=1,//'呼叫中...'
        [Description("取消...")]
        Cancel=2,// '取消...'
        [Description("已经连接")]
        Connected=3,// '已经连接'
        [Description("未接通")]
        Refuse=4,// '未接通'
        [Description("挂断")]
        HandUp=5,// '挂断'
    }
}
