/*
 * Records one member change in a group tip, the member's identifier and mute time, both kept as
 * strings.
 */
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Group
{
    public class GroupTipMemberChangeInfo
    {
        /// <summary>
        /// 禁言用户ID
        /// </summary>
        [JsonProperty("Group_Tips_Member_Change_Info_Identifier")]
        public string Identifier { get; set; }
        /// <summary>
        /// 禁言时间
        /// </summary>
        [JsonProperty("group_tips_member_change_info_shutupTime")]
        public string ShutupTime { get; set; }
    }
}
