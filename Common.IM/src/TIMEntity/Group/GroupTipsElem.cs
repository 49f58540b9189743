/*
 * Represents a group tip message element. It extends Elem, fixes its Type to GroupTips, and maps
 * the tip type, operator, group, affected users and change lists from group_tips_elem_ JSON keys.
 * Nested data reuses GroupTipGroupChangeInfo, GroupTipMemberChangeInfo, GroupMemberInfo and
 * UserProfile. ToString gives a one-line text summary of a subset of these fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.IM.TIMEntity.Message.Elem;
using Common.IM.TIMEntity.UserProfile;
using Common.IM.TIMEnum;
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Group
{
    public class GroupTipsElem : Elem
    {
        [JsonProperty("group_tips_elem_tip_type")]
        public TIMGroupTipType TipType { get; set; }
        [JsonProperty("group_tips_elem_op_user")]
        /// <summary>
        /// 操作者
        /// </summary>
        public string OpUser { get; set; }

        [JsonProperty("group_tips_elem_group_name")]
        public string GroupName { get; set; }

        [JsonProperty("group_tips_elem_group_id")]
        public string GroupId { get; set; }

        /// <summary>
        /// Event time, stored as a 32-bit signed int.
        /// </summary>
        [JsonProperty("group_tips_elem_time")]
        public int Time { get; set; }

        [JsonProperty("group_tips_elem_user_array")]
        /// <summary>
        /// 变更账号列表
        /// </summary>
        public string[] Users { get; set; }

        [JsonProperty("group_tips_elem_group_change_info_array")]
        public List<GroupTipGroupChangeInfo> GroupChangeInfos { get; set; }
        [JsonProperty("group_tips_elem_member_change_info_array")]
        public List<GroupTipMemberChangeInfo> MemberChangeInfos { get; set; }
        [JsonProperty("group_tips_elem_op_user_info")]
        public UserProfile.UserProfile OpUserInfo { get; set; }

        [JsonProperty("group_tips_elem_op_group_memberinfo")]
        /// <summary>
        /// 操作者群资料
        ///暂只支持：TIM_GROUP_TIP_QUIT_GROUP，
        ///TIM_GROUP_TIP_KICKED_OFF
        /// </summary>
        public GroupMemberInfo OpGroupMemberInfo { get; set; }
        [JsonProperty("group_tips_elem_changed_user_info_array")]
        /// <summary>
        /// 变更用户资料
        /// </summary>
        public List<UserProfile.UserProfile> ChangedUserInfos { get; set; }

        [JsonProperty("group_tips_elem_changed_group_memberinfo_array")]

        /// <summary>
        /// 变更群用户资料
        /// </summary>
        public List<GroupMemberInfo> ChangedGroupMemberInfos { get; set; }

        [JsonProperty("group_tips_elem_member_num")]
        public int MemberNum { get; set; }
        [JsonProperty("group_tips_elem_platform")]
        public string Platform { get; set; }



        /// <summary>
        /// Defaults to GroupTips, so a newly built element already reports its type. The setter
        /// still allows the value to be changed.
        /// </summary>
        public override TIMElemType Type { get; set; } = TIMElemType.GroupTips;

        /// <summary>
        /// Builds the summary from six scalar fields and two collections, leaving out the operator,
        /// change lists and platform. Null Users or ChangedUserInfos are replaced with empty
        /// collections because string.Join throws on a null array.
        /// </summary>
        public override string ToString()
        {
            // For example, GroupId g1, GroupName Team and Users a and b give a string that begins
            // "[GroupTipsElem]GroupId=g1,GroupName=Team," and contains "Users=a,b,". Profiles are
            // joined with " ," using each profile's own string form.
            return $"[{nameof(GroupTipsElem)}]" +
                $"{nameof(GroupId)}={GroupId}," +
                $"{nameof(GroupName)}={GroupName}," +
                $"{nameof(TipType)}={TipType}," +
                $"{nameof(Time)}={Time}," +
                $"{nameof(MemberNum)}={MemberNum}," +
                $"{nameof(Users)}={string.Join(",", Users ?? new string[0])}," +
                $"{nameof(ChangedUserInfos)}={string.Join(" ,", ChangedUserInfos ?? new List<UserProfile.UserProfile>())}";
        }
    }
}
