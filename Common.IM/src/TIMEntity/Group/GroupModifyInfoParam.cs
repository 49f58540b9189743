/*
 * Carries a request to change a group's basic settings: GroupId picks the group, ModifyFlay names
 * the fields to change, and each remaining property holds a new value. Every value property
 * carries a GroupModifyInfoFlag attribute that names its TIMGroupModifyInfoFlag member, so code
 * can match a flag to its property through reflection. All properties map to
 * group_modify_info_param_ keys through Newtonsoft.Json.
 */
using Common.IM.Model;
using Common.IM.TIMEnum;
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Group
{
    /// <summary>
    /// 修改的群基础资料
    /// </summary>
    public class GroupModifyInfoParam
    {
        /// <summary>
        /// 群 id
        /// </summary>
        [JsonProperty("group_modify_info_param_group_id")]
        public string GroupId { get; set; }

        /// <summary>
        /// 要修改的字段
        /// </summary>
        [JsonProperty("group_modify_info_param_modify_flag")]
        public TIMGroupModifyInfoFlag ModifyFlay { get; set; }

        /// <summary>
        /// 群名称
        /// </summary>
        [JsonProperty("group_modify_info_param_group_name")]
        [GroupModifyInfoFlag(TIMGroupModifyInfoFlag.Name)]
        public string GroupName { get; set; }

        /// <summary>
        /// New group notification text, paired with the Notification flag.
        /// </summary>
        [JsonProperty("group_modify_info_param_notification")]
        [GroupModifyInfoFlag(TIMGroupModifyInfoFlag.Notification)]
        public string Notification { get; set; }

        /// <summary>
        /// New group introduction text, paired with the Introduction flag.
        /// </summary>
        [JsonProperty("group_modify_info_param_introduction")]
        [GroupModifyInfoFlag(TIMGroupModifyInfoFlag.Introduction)]
        public string Introduction { get; set; }

        /// <summary>
        /// New group avatar address, paired with the FaceUrl flag.
        /// </summary>
        [JsonProperty("group_modify_info_param_face_url")]
        [GroupModifyInfoFlag(TIMGroupModifyInfoFlag.FaceUrl)]
        public string FaceUrl { get; set; }

        /// <summary>
        /// Join option, sent as a raw uint rather than an enum and paired with the AddOption flag.
        /// Because it is a value type, it serializes as 0 when it has not been set.
        /// </summary>
        [JsonProperty("group_modify_info_param_add_option")]
        [GroupModifyInfoFlag(TIMGroupModifyInfoFlag.AddOption)]
        public uint AddOption { get; set; }

        /// <summary>
        /// 群成员最大数量
        /// </summary>
        [JsonProperty("group_modify_info_param_max_member_num")]
        [GroupModifyInfoFlag(TIMGroupModifyInfoFlag.MaxMemberNum)]
        public uint MaxMemberNum { get; set; }

        /// <summary>
        /// 创建的群的可见性设置
        /// </summary>
        [JsonProperty("group_modify_info_param_visible")]
        [GroupModifyInfoFlag(TIMGroupModifyInfoFlag.Visible)]
        public uint Visible { get; set; }

        /// <summary>
        /// 搜素设置
        /// </summary>
        [JsonProperty("group_modify_info_param_searchable")]
        [GroupModifyInfoFlag(TIMGroupModifyInfoFlag.Searchable)]
        public uint Searchable { get; set; }

        /// <summary>
        /// 开启和关闭全员禁言开关
        /// </summary>
        [JsonProperty("group_modify_info_param_is_shutup_all")]
        [GroupModifyInfoFlag(TIMGroupModifyInfoFlag.ShutupAll)]
        public bool IsShutupAll { get; set; }

        /// <summary>
        /// 更换群主
        /// </summary>
        [JsonProperty("group_modify_info_param_owner")]
        [GroupModifyInfoFlag(TIMGroupModifyInfoFlag.Owner)]
        public string Owner { get; set; }

        /// <summary>
        /// Replacement custom fields as an array of GroupInfoCustomString, paired with the Custom
        /// flag. This is the only collection-valued field in the class.
        /// </summary>
        [JsonProperty("group_modify_info_param_custom_info")]
        [GroupModifyInfoFlag(TIMGroupModifyInfoFlag.Custom)]
        public GroupInfoCustomString[] CustomInfos { get; set; }
    }
}
