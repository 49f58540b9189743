/*
 * Describes a pending friend request as a plain Newtonsoft.Json data object mapped to
 * friend_add_pendency_ keys: the other account's identifier and nickname, the request source and
 * the request message.
 */
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Friend
{
    /// <summary>
    /// Holds only strings, with no time or type field. Any property missing from the JSON stays
    /// null after deserialization.
    /// </summary>
    public class FriendAddPendency
    {
        /// <summary>
        /// 请求添加好友对端账户表示
        /// </summary>
        [JsonProperty("friend_add_pendency_identifier")]
        public string Identifier { get; set; }

        /// <summary>
        /// 请求添加好友对端账户昵称
        /// </summary>
        [JsonProperty("friend_add_pendency_nick_name")]
        public string NickName { get; set; }
        /// <summary>
        /// 好友来源描述
        /// </summary>
        [JsonProperty("friend_add_pendency_add_source")]
        public string AddSource { get; set; }

        /// <summary>
        /// 请求添加好友附言
        /// </summary>
        [JsonProperty("friend_add_pendency_add_wording")]
        public string AddWording { get; set; }
    }
}
