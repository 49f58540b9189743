using Common.IM.TIMEnum;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Common.IM.TIMEntity.Group
{
    /// <summary>
    /// 群组成员资料类
    /// </summary>
    public class GroupMemberInfo
    {
        /// <summary>
        /// 群成员 Profile 的标识符
        /// </summary>
        [JsonProperty("group_member_info_identifier")]
        public string Identifier { get; set; }
        /// <summary>
        /// 群成员入群时间
        /// </summary>
        [JsonProperty("group_member_info_join_time")]
        public string JoinTime { get; set; }
        /// <summary>
        /// 群成员的角色
        /// </summary>
        [JsonProperty("group_member_info_member_role")]
        public TIMGroupMemberRole MemberRole { get; set; }
        /// <summary>
        /// 群成员的消息标记类型
        /// </summary>
        [JsonProperty("group_member_info_msg_flag")]
        public uint MsgFlag { get; set; }
        /// <summary>
        /// 群成员的最后一条已读消息seq
        /// 不支持拉取指定群成员资料的时候获取
        /// </summary>
        [JsonProperty("group_member_info_msg_seq")]
        public uint MsgSeq { get; set; }
        /// <summary>
        /// 群组成员被禁言时间
        /// 不支持拉取指定群成员资料的时候获取
        /// </summary>
        [JsonProperty("group_member_info_shutup_time")]
        public uint ShutupTime { get; set; }
        /// <summary>
        /// 群名片
        /// </summary>
        [JsonProperty("group_member_info_name_card")]
        public string NameCard { get; set; }
        /// <summary>
        /// 群成员自定义资料
        /// </summary>
        [JsonProperty("group_member_info_custom_info")]
        public List<GroupMemberInfoCustomString> CustomInfos { get; set; }

    }

    /// <summary>
    /// One key/value entry of a member's custom profile, held in CustomInfos. Both sides are plain
    /// strings, and the JSON names must match the service's field names exactly.
    /// </summary>
    public class GroupMemberInfoCustomString
    {
        /// <summary>
        /// key
        /// </summary>
        [JsonProperty("group_member_info_custom_string_info_key")]
        public string Key { get; set; }
        /// <summary>
        /// value
        /// </summary>
        [JsonProperty("group_member_info_custom_string_info_value")]
        public string Value { get; set; }
    }
}
