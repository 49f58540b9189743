/*
 * Kinds of action on the live windows and devices: sharing, Q&A, camera, microphone, music,
 * countdown, collapse, window position and activation, speaker and conversation windows, and
 * device status. Numbering starts at 1, not 0.
 */
using MicroLecturerLive.Models.Converter;
using System.ComponentModel;

namespace MicroLecturerLive.Models.Enums
{
    public enum LiveDealType
    {
        //显示or隐藏  //分享类型
        [Description("分享屏幕")]
        LiveDealScr = 1,
        /// <summary>
        /// Values continue implicitly from 1, so this member is 2 and LiveDealDevices is 15.
        /// Inserting a member shifts every later number.
        /// </summary>
        [Description("课堂问答")]
        LiveDealAskAnswer,
        [Description("摄像头操作")]
        LiveDealCam,
        [Description("麦克风")]
        LiveDealMic,
        [Description("播放音乐")]
        LiveDealAudio,
        [Description("倒计时")]
        LiveDealCountDown,
        [Description("展开收缩")]
        LiveDealExpandCollap,
        [Description("更新位置")]
        LiveDealWinPos,
        [Description("更新位置初始化")]
        LiveDealWinPosInit,
        [Description("更新位置鼠标经过")]
        LiveDealWinPosMouseEnter,
        [Description("更新位置离开")]
        LiveDealWinPosMouseLeave,
        [Description("窗口激活")]
        LiveDealWinActive,
        [Description("发言窗口管理")]
        LiveDealWinSpeakManage,
        [Description("会话窗口调用")]
        LiveDealWinConv,
        /// <summary>
        /// 设备状态更新
        /// </summary>
        [Description("设备状态更新")]
        LiveDealDevices,
    }
}
