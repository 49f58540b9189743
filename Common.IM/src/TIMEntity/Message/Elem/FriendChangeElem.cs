#region

using System.Collections.Generic;
using Common.IM.Enums;
using Common.IM.TIMEntity.Friend;
using Common.IM.TIMEnum;
using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 关系链变更通知类型
    /// </summary>
   
    public class FriendChangeElem : Common.IM.TIMEntity.Message.Elem.Elem
    {
        /// <summary>
        /// 关系链变更消息类型
        /// </summary>

        public override TIMElemType Type { get; set; } = TIMElemType.FriendChange;

        /// <summary>
        /// 关系链变更类型
        /// </summary>

        [JsonProperty("friend_change_elem_change_type")]
        public TIMFriendChangeType ChangeType { get; set; }

        /// <summary>
        /// 好友添加列表
        /// </summary>
        [JsonProperty("friend_change_elem_friend_add_identifier_array")]
        public string[] FriendAddIdentifiers { get; set; }

        /// <summary>
        /// 好友删除列表
        /// </summary>

        [JsonProperty("friend_change_elem_friend_del_identifier_array")]
        public string[] FriendDelIdentifiers { get; set; }

        /// <summary>
        /// 添加请求数组
        /// </summary>
       
        [JsonProperty("friend_change_elem_friend_add_pendency_array")]
        public List<FriendAddPendency> FriendAddPendencys { get; set; }

        /// <summary>
        /// 删除请求数组
        /// </summary>

        [JsonProperty("friend_change_elem_pendency_del_identifier_array")]
        public string[] PendencyDelIdentifiers { get; set; }

        /// <summary>
        /// 已读上报时间
        /// </summary>

        [JsonProperty("friend_change_elem_pendency_readed_report_timestamp")]
        public int PendencyReadedReportTimestamp { get; set; }

        /// <summary>
        /// 黑名单添加列表
        /// </summary>
        
        [JsonProperty("friend_change_elem_blacklist_add_identifier_array")]
        public string[] BlacklistAddIdentifiers { get; set; }

        /// <summary>
        /// 黑名单删除列表
        /// </summary>
        [JsonProperty("friend_change_elem_blacklist_del_identifier_array")]
        public string[] BlacklistDelIdentifierArray { get; set; }

        /// <summary>
        /// 好友资料变更项数组
        /// </summary>

        [JsonProperty("friend_change_elem_friend_profile_update_item_array")]
        public List<FriendProfileUpdate> FriendProfileUpdateItems { get; set; }

        /// <summary>
        /// 好友组添加数组
        /// </summary>

        [JsonProperty("friend_change_elem_friend_group_add_array")]
        public string[] FriendGroupAdds { get; set; }

        /// <summary>
        /// 好友组删除数组
        /// </summary>

        [JsonProperty("friend_change_elem_friend_group_del_array")]
        public string[] FriendGroupDels { get; set; }

        /// <summary>
        /// 好友组更新数组
        /// </summary>
        
        [JsonProperty("friend_change_elem_friend_group_update_array")]
        public string[] FriendGroupUpdates { get; set; }
    }
}
