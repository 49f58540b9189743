/*
 * Defines user-related data: online status records and the full user profile with its custom
 * key-value strings. It also defines UserProfileItem, the set of fields used to change a profile.
 * TimUserStatus and UserStatusDetail use PascalCase keys such as To_Account and Status. The
 * profile classes use SDK snake-case keys. In UserProfile, gender, add permission, language,
 * birthday, level and role are enums or Int32. UserProfileItem declares the same fields as
 * strings, so values must be converted as text. Both classes share UserProfileCustemStringInfo for
 * custom fields, each a Key and a Value pair.
 */
using Common.IM.TIMEnum;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Common.IM.TIMEntity.UserProfile
{
    /// <summary>
    /// Status of one account. Detail may list a separate status per platform.
    /// </summary>
    public class TimUserStatus
    {
        /// <summary>
        /// Account whose status this record reports.
        /// </summary>
        [JsonProperty("To_Account")]
        public string To_Account { get; set; }

        /// <summary>
        /// Overall status text, kept as a raw string.
        /// </summary>
        [JsonProperty("Status")]
        public string Status { get; set; }

        /// <summary>
        /// When Detail is null it is left out of serialized JSON entirely rather than written as
        /// null.
        /// </summary>
        [JsonProperty("Detail", NullValueHandling = NullValueHandling.Ignore)]
        public UserStatusDetail[] Detail { get; set; }

    }

    /// <summary>
    /// One platform's entry inside a status record's Detail array.
    /// </summary>
    public class UserStatusDetail
    {
        /// <summary>
        /// Platform name as plain text.
        /// </summary>
        [JsonProperty("Platform")]
        public string Platform { get; set; }

        /// <summary>
        /// Has no JsonProperty, so the key is the property name "Status", matching the parent
        /// record's key.
        /// </summary>
        public string Status { get; set; }
    }

    /// <summary>
    /// 用户资料
    /// </summary>
    public class UserProfile
    {
        /// <summary>
        /// 用户UserID，由 App 管理员分配
        /// </summary>
        [JsonProperty("user_profile_identifier")]
        public string Identifier { get; set; }

        /// <summary>
        /// 用户昵称
        /// </summary>
        [JsonProperty("user_profile_nick_name")]
        public string NickName { get; set; }

        /// <summary>
        /// 用户性别
        /// </summary>
        [JsonProperty("user_profile_gender")]
        public TIMGenderType Gender { get; set; }

        /// <summary>
        /// 用户头像URL
        /// </summary>
        [JsonProperty("user_profile_face_url")]
        public string FaceUrl { get; set; }

        /// <summary>
        /// 用户个性签名
        /// </summary>
        [JsonProperty("user_profile_self_signature")]
        public string SelfSignature { get; set; }

        /// <summary>
        /// 用户加好友设置
        /// </summary>
        [JsonProperty("user_profile_add_permission")]
        public TIMProfileAddPermission AddPermission { get; set; }

        /// <summary>
        /// 用户所在地
        /// </summary>
        [JsonProperty("user_profile_location")]
        public string Location { get; set; }

        /// <summary>
        /// 用户语言
        /// </summary>
        [JsonProperty("user_profile_language")]
        public Int32 Language { get; set; }

        /// <summary>
        /// 用户生日
        /// </summary>
        [JsonProperty("user_profile_birthday")]
        public Int32 Birthday { get; set; }

        /// <summary>
        /// 用户等级
        /// </summary>
        [JsonProperty("user_profile_level")]
        public Int32 Level { get; set; }

        /// <summary>
        /// 用户角色
        /// </summary>
        [JsonProperty("user_profile_role")]
        public Int32 Role { get; set; }

        /// <summary>
        /// 用户自定义字段
        /// </summary>
        [JsonProperty("user_profile_custom_string_array")]
        public List<UserProfileCustemStringInfo> CustomStrings { get; set; }


        /// <summary>
        /// Prints only the identifier, nickname and role.
        /// </summary>
        public override string ToString()
        {
            return $"[UserProfile] Id={this.Identifier},NickName={this.NickName},Role={this.Role}";
        }
    }
    /// <summary>
    /// 用户自定义字段信息
    /// </summary>
    public class UserProfileCustemStringInfo
    {
        /// <summary>
        /// 自定义字段 Key
        /// </summary>
        [JsonProperty("user_profile_custom_string_info_key")]
        public string Key { get; set; }

        /// <summary>
        /// 自定义字段 Value
        /// </summary>
        [JsonProperty("user_profile_custom_string_info_value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// 设置的属性信息
    /// </summary>
    public class UserProfileItem
    {
        /// <summary>
        /// 新昵称信息
        /// </summary>
        [JsonProperty("user_profile_item_nick_name")]
        public string NickName { get; set; }

        /// <summary>
        /// 新性别信息
        /// </summary>
        [JsonProperty("user_profile_item_gender")]
        public string Gender { get; set; }

        /// <summary>
        /// 新头像信息
        /// </summary>
        [JsonProperty("user_profile_item_face_url")]
        public string FaceUrl { get; set; }

        /// <summary>
        /// 新个性签名信息
        /// </summary>
        [JsonProperty("user_profile_item_self_signature")]
        public string SelfSignature { get; set; }

        /// <summary>
        /// 新好友验证方式
        /// </summary>
        [JsonProperty("user_profile_item_add_permission")]
        public string AddPermission { get; set; }

        /// <summary>
        /// 新地理位置信息
        /// </summary>
        [JsonProperty("user_profile_item_location")]
        public string Location { get; set; }

        /// <summary>
        /// 新语言信息
        /// </summary>
        [JsonProperty("user_profile_item_language")]
        public string Language { get; set; }

        /// <summary>
        /// 新生日信息
        /// </summary>
        [JsonProperty("user_profile_item_birthday")]
        public string Birthday { get; set; }

        /// <summary>
        /// 新等级信息
        /// </summary>
        [JsonProperty("user_profile_item_level")]
        public string Level { get; set; }

        /// <summary>
        /// 新角色信息
        /// </summary>
        [JsonProperty("user_profile_item_role")]
        public string Role { get; set; }

        /// <summary>
        /// 自定义字段信息
        /// </summary>
        [JsonProperty("user_profile_item_custom_string_array")]
        public List<UserProfileCustemStringInfo> CustomStrings { get; set; }
    }
}
