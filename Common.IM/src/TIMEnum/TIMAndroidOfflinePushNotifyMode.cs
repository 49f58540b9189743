/*
 * Selects normal or custom mode for Android offline push notifications.
 */
namespace Common.IM.TIMEnum
{
    /// <summary>
    /// Android离线推送通知模式
    /// </summary>
    public enum TIMAndroidOfflinePushNotifyMode
    {
        Normal = 0,
        Custom = 1,
    }
}
