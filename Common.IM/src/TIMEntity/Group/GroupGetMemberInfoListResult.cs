/*
 * Reply to a member-info list request: a long cursor and the member records, read by Json.NET from
 * keys spelled memeber.
 */
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Group
{
    internal class GroupGetMemberInfoListResult
    {
        [JsonProperty("group_get_memeber_info_list_result_next_seq")]
        public long NextSeq { get; set; }

        [JsonProperty("group_get_memeber_info_list_result_info_array")]
        public GroupMemberInfo[] GroupMemberInfos { get; set; }
    }
}
