/*
 * Group report element: a report type, the group's id and name, the operator's id, a message, user
 * data and platform, plus nested objects for the operator's user profile and group member record.
 * All keys share the group_report_elem_ prefix, and Elem's converter creates this class when
 * elem_type is GroupReport. The nested objects stay null when their keys are absent.
 */
#region

using Common.IM.TIMEnum;
using Common.IM.TIMEntity.Group;
using Common.IM.TIMEntity.UserProfile;
using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 群部分资料变更通知类型
    /// </summary>

    public class GroupReportElem : Common.IM.TIMEntity.Message.Elem.Elem
    {
        /// <summary>
        /// 群部分资料变更通知类型
        /// </summary>

        public override TIMElemType Type { get; set; } = TIMElemType.GroupReport;

        /// <summary>
        /// 群变更的通知类型，取值见群部分资料变更类型。
        /// </summary>

        [JsonProperty("group_report_elem_report_type")]
        public TIMGroupReportType ReportType { get; set; }

        /// <summary>
        /// Id of the group the report concerns, the same kind of string as GroupDetailInfo.GroupId.
        /// </summary>
        [JsonProperty("group_report_elem_group_id")]
        public string GroupId { get; set; }

        /// <summary>
        /// 群名称
        /// </summary>

        [JsonProperty("group_report_elem_group_name")]
        public string GroupName { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>

        [JsonProperty("group_report_elem_op_user")]
        public string OpUser { get; set; }

        /// <summary>
        /// 消息文本
        /// </summary>

        [JsonProperty("group_report_elem_msg")]
        public string Msg { get; set; }

        /// <summary>
        /// 消息自定义数据
        /// </summary>
        [JsonProperty("group_report_elem_user_data")]
        public string UserData { get; set; }

        /// <summary>
        /// 操作人资料的部分字段，如:user_profile_item_nick_name、user_profile_item_face_url。
        /// </summary>

        [JsonProperty("group_report_elem_op_user_info")]
        public UserProfile.UserProfile OpUserInfo { get; set; }

        /// <summary>
        /// 操作人在群里的资料的部分字段，如:group_member_info_name_card、group_member_info_msg_flag。
        /// </summary>

        [JsonProperty("group_report_elem_op_group_memberinfo")]
        public GroupMemberInfo OpGroupMemberInfo { get; set; }

        /// <summary>
        /// 消息来源：SDK 或华为推送。
        /// </summary>

        [JsonProperty("group_report_elem_platform")]
        public string Platform { get; set; }

        /// <summary>
        /// Log text of the scalar fields only; the nested OpUserInfo and OpGroupMemberInfo are left
        /// out, and ReportType prints through the enum's ToString.
        /// </summary>
        public override string ToString() { return $"[GroupReportElem]GroupId={GroupId},GroupName={GroupName},ReportType={ReportType},OpUser={OpUser},UserData={UserData},Platform={Platform}"; }
    }
}
