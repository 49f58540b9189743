/*
 * Internal outcomes of handling a group member: failure, success, already a member, or invitation
 * sent.
 */
using System.ComponentModel;

namespace Common.IM.TIMEnum
{
    /// <summary>
    /// 处理群成员的结果
    /// </summary>
    internal enum HandleGroupMemberResult
    {
        [Description("失败")]
        HandledErr = 0,
        [Description("成功")]
        HandledSuc = 1,
        [Description("已是群成员")]
        Included = 2,
        [Description("已发送邀请")]
        Invited = 3,
    }
}
