/*
 * Numbers the countdowns from 1, so zero matches no member.
 */
namespace MicroLecturerLive.Models
{
    public enum CountDownType
    {
        //屏幕分享倒计时
        TypeScrShare = 1,
        //摄像头分享倒计时
        TypeCameraShare = 2,
        //设备配置倒计时
        TypeDeviceSet = 3
    }
}
