/*
 * Describes the offline push settings attached to a message; Message carries them under the key
 * message_offlie_push_config. OfflinePushConfig is the top level: a description, an extension
 * string and a flag, plus one nested block for iOS and one for Android. AndroidOfflinePushConfig
 * has no JsonProperty attributes, so Newtonsoft uses its snake-case property names unchanged as
 * keys. That gives the same key style as the explicitly named iOS and top-level fields.
 */
using Common.IM.TIMEnum;
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Push
{
    /// <summary>
    /// 安卓离线消息推送配置
    /// </summary>
    public class AndroidOfflinePushConfig
    {

        /// <summary>
        /// 推送消息标题
        /// </summary>
        public string android_offline_push_config_title { get; set; }

        /// <summary>
        /// 推送铃声
        /// </summary>
        public string android_offline_push_config_sound { get; set; }

        /// <summary>
        /// 通知栏消息的C2C通知时提醒方式
        /// OfflinePushNotifyC2CModeOn：消息同步至华为終端设备后，不提醒
        /// OfflinePushNotifyC2CModeOff：消息同步至华为终端设备后，提醒
        /// </summary>
        public string android_offline_push_config_notify_mode { get; set; }

        /// <summary>
        /// oppo手机Channel_ID , oppo手机8.0以上版本的必要字段
        /// </summary>
        public string android_offline_push_config_oppo_channel_id { get; set; }

    }

    /// <summary>
    /// IOS离线消息推送配置
    /// </summary>
    public class IOSOfflinePushConfig
    {
        /// <summary>
        /// Title shown in the iOS notification. All three iOS settings, including the badge switch,
        /// are plain strings, so any value passes through unvalidated.
        /// </summary>
        [JsonProperty("ios_offline_push_config_title")]
        public string Ios_Offline_Push_Config_Title { get; set; }

        /// <summary>
        /// 推送铃声
        /// </summary>
        [JsonProperty("ios_offline_push_config_sound")]
        public string Ios_Offline_Push_Config_Sound { get; set; }

        /// <summary>
        /// 是否忽略角标计数
        /// </summary>
        [JsonProperty("ios_offline_push_config_ignore_badge")]
        public string Ios_Offline_Push_Config_Ignore_Badge { get; set; }
    }

    /// <summary>
    /// 发送自定义厂商推送
    /// </summary>
    public class OfflinePushConfig
    {
        /// <summary>
        /// 通知栏推送对应消息标题或内容自定义描述
        /// </summary>
        [JsonProperty("offline_push_config_desc")]
        public string Offline_Push_Config_Desc { get; set; }


        /// <summary>
        /// 推送扩展字段
        /// </summary>
        [JsonProperty("offline_push_config_ext")]
        public string Offline_Push_Config_Ext { get; set; }

        /// <summary>
        /// 推送消息开关等
        /// enum OfflinePushFlag 
        /// </summary>
        [JsonProperty("offline_push_config_flag")]
        public TIMOfflinePushFlag Offline_Push_Config_Flag { get; set; }

        /// <summary>
        /// IOS离线消息推送配置
        /// </summary>
        [JsonProperty("offline_push_config_ios_config")]
        public IOSOfflinePushConfig Offline_Push_Config_Ios_Config { get; set; }

        /// <summary>
        /// 安卓离线消息推送配置
        /// </summary>
        [JsonProperty("offline_push_config_android_config")]
        public AndroidOfflinePushConfig Offline_Push_Config_Android_Config { get; set; }
    }
}
