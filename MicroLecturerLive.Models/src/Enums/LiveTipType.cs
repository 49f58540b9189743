/*
 * Device prompt choices numbered 0 to 4. TipNull is 4, not zero, so an unset value reads as
 * TipCam.
 */
using MicroLecturerLive.Models.Converter;
using System.ComponentModel;

namespace MicroLecturerLive.Models.Enums
{
    public enum LiveTipType
    {
        [Description("提示摄像头")]
        TipCam,
        [Description("提示麦克风")]
        TipMic,
        [Description("提示摄像头麦克风")]
        TipCamMic,
        /// <summary>
        /// 根据情况来决定显示哪个设备提示
        /// </summary>
        [Description("自动提示")]
        TipAuto,
        [Description("无提示")]
        TipNull
    }
}
