/*
 * Request body for fetching group member info, serialized by Json.NET; as an internal struct it is
 * copied on every assignment.
 */
using Common.IM.TIMEntity.Group;
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Group
{
    internal struct GroupGetMemberInfoListParam
    {
        [JsonProperty("group_get_members_info_list_param_group_id")]
        public string GroupId { get; set; }

        [JsonProperty("group_get_members_info_list_param_identifier_array")]
        public string[] Identifiers { get; set; }

        [JsonProperty("group_get_members_info_list_param_option")]
        public GroupMemberGetInfoOption Option { get; set; }

        /// <summary>
        /// Has the same long type as NextSeq in GroupGetMemberInfoListResult, so a returned value
        /// can be sent back unchanged.
        /// </summary>
        [JsonProperty("group_get_members_info_list_param_next_seq")]
        public long NextSeq { get; set; }
    }
}
