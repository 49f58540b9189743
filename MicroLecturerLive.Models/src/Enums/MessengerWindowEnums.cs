/*
 * Identifies six windows to open, numbered 0 to 5: screen-share picker, device settings, device
 * debugging, share control, camera countdown and tip popup.
 */
using MicroLecturerLive.Models.Converter;
using System.ComponentModel;

namespace MicroLecturerLive.Models.Enums
{
    public enum MessengerWindowEnums
    {
        [Description("打开屏幕分享选择窗口")]
        OpenSelectScreenCaptureWindow,
        [Description("直播设备设置")]
        OpenSettingDeviceWindow,
        [Description("调试音视频设备")]
        OpenDebugAllDeviceWindow,
        [Description("屏幕分享控制窗口")]
        OpenScreenShareCtrlWindow,
        [Description("摄像头打开倒计时窗口")]
        OpenStartPushCameraWindow,
        [Description("提示窗口")]
        OpenPopTipWindow
    }
}
