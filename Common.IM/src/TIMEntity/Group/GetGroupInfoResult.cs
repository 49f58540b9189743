/*
 * Holds one entry of a get-groups-info reply for Json.NET: a numeric result code, its description
 * text, and the group's details as a GroupDetailInfo.
 */
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Group
{
    public class GetGroupInfoResult
    {

        [JsonProperty("get_groups_info_result_code")]
        public uint Code { get; set; }

        [JsonProperty("get_groups_info_result_desc")]
        public string Desc { get; set; }

        [JsonProperty("get_groups_info_result_info")]
        public GroupDetailInfo DetailInfo { get; set; }

    }
}
