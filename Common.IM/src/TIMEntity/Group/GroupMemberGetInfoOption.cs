/*
 * Options nested in GroupGetMemberInfoListParam.Option: an info flag, a role flag and an array of
 * custom field names, each serialized under its own key.
 */
using Common.IM.TIMEnum;
using Newtonsoft.Json;
namespace Common.IM.TIMEntity.Group
{
    public class GroupMemberGetInfoOption
    {
        [JsonProperty("group_member_get_info_option_info_flag")]
        public TIMGroupMemberInfoFlag InfoFlag { get; set; }

        [JsonProperty("group_member_get_info_option_role_flag")]
        public TIMGroupMemberRoleFlag RoleFlag { get; set; }

        [JsonProperty("group_member_get_info_option_custom_array")]
        public string[] Customs { get; set; }
    }
}
