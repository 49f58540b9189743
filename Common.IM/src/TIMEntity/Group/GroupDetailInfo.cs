/*
 * Describes a group in full as Json.NET reads it from keys prefixed group_detial_info_, spelled
 * that way in every attribute; Json.NET matches only the names as written, so the spelling cannot
 * change without the input changing too. Because the class extends GroupBaseInfo, one instance can
 * also hold the group_base_info_ fields, so id, name, type, face URL, sequence and mute flag exist
 * twice, each filled from whichever key set the JSON carries. GetGroupInfoResult holds one of
 * these as its payload. Visible and Searchable are plain uint values, not bools, and CustomInfos
 * has no initializer, so it stays null when its key is absent.
 */
#region

using System.Collections.Generic;
using Common.IM.Enums;
using Common.IM.TIMEnum;
using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Group
{
    /// <summary>
    /// 群详细信息
    /// </summary>
    public class GroupDetailInfo : GroupBaseInfo
    {
        /// <summary>
        /// 群ID
        /// </summary>
        [JsonProperty("group_detial_info_group_id")]
        public string GroupId { get; set; }

        /// <summary>
        /// 群类型
        /// </summary>
        [JsonProperty("group_detial_info_group_type")]
        public TIMGroupType GroupType { get; set; }

        /// <summary>
        /// 群名称
        /// </summary>
        [JsonProperty("group_detial_info_group_name")]
        public string GroupName { get; set; }

        /// <summary>
        /// 群公告
        /// </summary>
        [JsonProperty("group_detial_info_notification")]
        public string Notification { get; set; }

        /// <summary>
        /// 群简介
        /// </summary>
        [JsonProperty("group_detial_info_introduction")]
        public string Introduction { get; set; }

        /// <summary>
        /// 群头像URL
        /// </summary>
        [JsonProperty("group_detial_info_face_url")]
        public string FaceUrl { get; set; }

        /// <summary>
        /// 群创建时间
        /// </summary>
        [JsonProperty("group_detial_info_create_time")]
        public uint CreateTime { get; set; }

        /// <summary>
        /// 用于同步辅助判断
        /// </summary>
        [JsonProperty("group_detial_info_info_seq")]
        public uint InfoSeq { get; set; }

        /// <summary>
        /// 群资料最近更新时间
        /// </summary>
        [JsonProperty("group_detial_info_last_info_time")]
        public uint LastInfoTime { get; set; }

        /// <summary>
        /// 群内下一消息的序列号
        /// </summary>
        [JsonProperty("group_detial_info_next_msg_seq")]
        public uint NextMsgSeq { get; set; }

        /// <summary>
        /// 群消息最近更新时间
        /// </summary>
        [JsonProperty("group_detial_info_last_msg_time")]
        public uint LastMsgTime { get; set; }

        /// <summary>
        /// 群成员数
        /// </summary>
        [JsonProperty("group_detial_info_member_num")]
        public uint MemberNum { get; set; }

        /// <summary>
        /// 群内成员数最大限制 0表示没有限制
        /// </summary>
        [JsonProperty("group_detial_info_max_member_num")]
        public uint MaxMemberNum { get; set; }

        /// <summary>
        /// 群的加群方式
        /// </summary>
        [JsonProperty("group_detial_info_add_option")]
        public TIMGroupAddOption AddOption { get; set; }

        /// <summary>
        /// 未用
        /// </summary>
        [JsonProperty("group_detial_info_online_member_num")]
        public uint OnlineMemberNum { get; set; }

        /// <summary>
        /// 群在搜索中是否可见
        /// </summary>
        [JsonProperty("group_detial_info_visible")]
        public uint Visible { get; set; }

        /// <summary>
        /// 群是否可以通过搜索被搜到
        /// </summary>
        [JsonProperty("group_detial_info_searchable")]
        public uint Searchable { get; set; }

        /// <summary>
        /// 群是否被禁言
        /// </summary>
        [JsonProperty("group_detial_info_is_shutup_all")]
        public bool IsShutupAll { get; set; }

        /// <summary>
        /// Identifier of the group owner; the attribute key reads owener, and Json.NET binds the
        /// property only when the incoming key has that exact spelling.
        /// </summary>
        [JsonProperty("group_detial_info_owener_identifier")]
        public string OwnerIdentifier { get; set; }

        /// <summary>
        /// 群自定义资料数组
        /// </summary>
        [JsonProperty("group_detial_info_custom_info")]
        public List<GroupInfoCustomString> CustomInfos { get; set; }

        /// <summary>
        /// Builds a one-line log text; Role and UnreadNum come from the inherited SelfInfo through
        /// ?., so a missing self info prints empty values instead of throwing. Example: a group g1
        /// with 12 members, MaxMemberNum 0 and no SelfInfo prints [GroupDetailInfo]
        /// GroupId=g1,GroupName=...,MemberNum=12,MaxMemberNum=0,Role=,UnreadNum=, where 0 is the
        /// stated no-limit value.
        /// </summary>
        public override string ToString() { return $"[GroupDetailInfo] GroupId={GroupId},GroupName={GroupName},MemberNum={MemberNum},MaxMemberNum={MaxMemberNum},Role={SelfInfo?.Role},UnreadNum={SelfInfo?.UnreadNum}"; }
    }
}
