/*
 * One key and value pair of a group's custom data, as listed in GroupDetailInfo.CustomInfos.
 */
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Group
{
    public class GroupInfoCustomString
    {
        [JsonProperty("group_info_custom_string_info_key")]
        public string Key { get; set; }

        [JsonProperty("group_info_custom_string_info_value")]
        public string Value { get; set; }
    }
}
