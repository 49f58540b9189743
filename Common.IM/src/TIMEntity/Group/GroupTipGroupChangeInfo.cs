/*
 * Records one group attribute change inside a group tip: what changed, its new value and, for
 * custom changes, the key.
 */
using Common.IM.TIMEnum;
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Group
{
    /// <summary>
    /// Value is always a string, whatever the Flag type.
    /// </summary>
    public class GroupTipGroupChangeInfo
    {
        [JsonProperty("group_tips_group_change_info_flag")]
        /// <summary>
        /// 改变类型
        /// </summary>
        public TIMGroupTipGroupChangeFlag Flag { get; set; }


        [JsonProperty("group_tips_group_change_info_value")]
        /// <summary>
        /// 改变类型  对应的value
        /// </summary>
        public string Value { get; set; }
        [JsonProperty("group_tips_group_change_info_key")]
        /// <summary>
        ///Flag为自定义的时候增加的属性
        /// </summary>
        public string Key { get; set; }
    }
}
