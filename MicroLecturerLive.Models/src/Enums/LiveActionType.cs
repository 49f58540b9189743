using System;
#pragma warning disable CS1591

namespace MicroLecturerLive.Models.Enums
{
    /// <summary>
    /// Values are wire codes shared with other clients. Do not renumber them.
    /// </summary>
    public enum LiveActionType
    {
        Start = 1,//开始直播
        Delete = 2,//删除直播
        /// <summary>
        /// Still defined, so an incoming 3 still parses.
        /// </summary>
        [Obsolete("统一由接口发送，这里不处理")]
        Stop = 3,//关闭直播
        InviteSpeak = 4,//邀请发言
        AgreeInviteSpeak = 5,//同意邀请发言
        RefuseInviteSpeak = 6,//拒绝邀请发言
        InviteSpeakTimeout = 7,//邀请发言超时
        CancelInviteSpeak = 8,//取消邀请发言
        ApplySpeak = 9,//申请发言
        CancelApplySpeak = 10,//取消申请发言
        ApplySpeakTimeout = 11,//申请发言超时
        [Obsolete("发言人自己结束发言，直接自己修改群自定义字段，不用发送此消息")]
        StopSpeak = 12,//发言人请求结束发言
        AdminStop = 13,//管理员干预直播状态
        AgreeApplySpeak = 14,//同意申请发言
        AddInviteSpeakUserError = 15,//邀请发言人失败
        StopSpeakByPresenter = 16,//主讲人关闭发言
        CloseCamera = 17,//主讲人关闭摄像头
        CloseMicrophone = 18,//主讲人关闭麦克风
    }
}
