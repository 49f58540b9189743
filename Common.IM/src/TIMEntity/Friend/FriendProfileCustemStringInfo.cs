/*
 * Pairs a custom friend-profile key with its string value for JSON exchange. An instance is built
 * either by the deserializer or directly through the two-argument constructor.
 */
using Newtonsoft.Json;
using System;

namespace Common.IM.TIMEntity.Friend
{
    /// <summary>
    /// 自定义字段数据结构
    /// </summary>
    public class FriendProfileCustemStringInfo
    {
        /// <summary>
        /// 自定义字段键（非“String”类型无效）
        /// </summary>
        [JsonProperty("friend_profile_custom_string_info_key")]
        public string Key { get; set; }

        /// <summary>
        /// 自定义字段键值（非“String”类型无效）
        /// </summary>
        [JsonProperty("friend_profile_custom_string_info_value")]
        public string Value { get; set; }

        /// <summary>
        /// This form leaves both properties null so that Newtonsoft.Json can create an instance and
        /// fill it.
        /// </summary>
        public FriendProfileCustemStringInfo()
        {
        }
        /// <summary>
        /// Stores both arguments as given, with no checks, so null or empty values pass through
        /// unchanged.
        /// </summary>
        public FriendProfileCustemStringInfo(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
