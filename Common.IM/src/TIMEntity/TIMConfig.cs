/*
 * Holds the nested settings object sent to the IM SDK, using the SDK's snake-case keys. TIMConfig
 * wraps a single IMUserConfig. That holds boolean switches and two option objects that control
 * which fields are fetched for groups and for group members.
 */
using Newtonsoft.Json;

namespace Common.IM.TIMEntity
{
    /// <summary>
    /// Root object; its only key wraps the user-level settings.
    /// </summary>
    public class TIMConfig
    {
        /// <summary>
        /// Null UserConfig is written as null, because no NullValueHandling is set.
        /// </summary>
        [JsonProperty("set_config_user_config")]

        public IMUserConfig UserConfig { get; set; }
    }

    /// <summary>
    /// Boolean switches default to false when not assigned.
    /// </summary>
    public class IMUserConfig
    {
        /// <summary>
        /// Switch for read receipts.
        /// </summary>
        [JsonProperty("user_config_is_read_receipt")]

        public bool IsReadReceipt { get; set; }

        /// <summary>
        /// Switch for synchronized reporting.
        /// </summary>
        [JsonProperty("user_config_is_sync_report")]

        public bool IsSyncReport { get; set; }

        /// <summary>
        /// 群提示消息不计入未读计数
        /// </summary>
        [JsonProperty("user_config_is_ingore_group_tips_unread")]
        public bool IsIngoreGroupTipsUnread { get; set; }

        /// <summary>
        /// disable cache
        /// </summary>
        [JsonProperty("user_config_is_disable_storage")]
        public bool IsDisableStorage { get; set; }

        /// <summary>
        /// 群信息获取配置
        /// </summary>
        [JsonProperty("user_config_group_get_info_option")]
        public IMGroupGetInfoOption GroupGetInfoOption { get; set; }

        /// <summary>
        /// 群成员信息获取配置
        /// </summary>
        [JsonProperty("user_config_group_member_get_info_option")]
        public IMGroupMemberGetInfoOption GroupMemberGetInfoOption { get; set; }
    }

    /// <summary>
    /// Options for which group information is fetched.
    /// </summary>
    public class IMGroupGetInfoOption
    {
        /// <summary>
        /// Raw unsigned flag value passed through unchanged; this code gives the bits no names.
        /// </summary>
        [JsonProperty("group_get_info_option_info_flag")]
        public uint InfoFlag { get; set; }

        /// <summary>
        /// Names of custom fields to request.
        /// </summary>
        [JsonProperty("group_get_info_option_custom_array")]
        public string[] CustomArray { get; set; }
    }

    /// <summary>
    /// Same pattern as the group options, with an extra role flag.
    /// </summary>
    public class IMGroupMemberGetInfoOption
    {
        /// <summary>
        /// Unsigned flags, passed through untouched.
        /// </summary>
        [JsonProperty("group_member_get_info_option_info_flag")]
        public uint InfoFlag { get; set; }

        /// <summary>
        /// Role filter passed as a raw unsigned number.
        /// </summary>
        [JsonProperty("group_member_get_info_option_role_flag")]
        public uint RoleFlag { get; set; }

        /// <summary>
        /// Custom member field names to request.
        /// </summary>
        [JsonProperty("group_member_get_info_option_custom_array")]
        public string[] CustomArray { get; set; }
    }
}
