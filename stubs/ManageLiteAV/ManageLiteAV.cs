// 代替 TRTC SDK（ManageLiteAV.dll）的占位：只有 MicroLecturerLive.Models 引用的类型，没有音视频功能
namespace ManageLiteAV
{
    /// <summary>
    /// 屏幕分享源（窗口或屏幕）的信息
    /// </summary>
    public class TRTCScreenCaptureSourceInfo
    {
    }

    /// <summary>
    /// 视频流类型
    /// </summary>
    public enum TRTCVideoStreamType
    {
        /// <summary>
        /// 大画面（主流）
        /// </summary>
        TRTCVideoStreamTypeBig = 0
    }
}
