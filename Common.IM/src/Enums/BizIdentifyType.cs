/*
 * Business identifier kinds; each member's Description attribute holds the string form of that
 * kind.
 */
using System.ComponentModel;

namespace Common.IM.Enums
{
    public enum BizIdentifyType
    {
        [Description("live")]
        Live = 0,
        /// <summary>
        /// 用户群组变更
        /// </summary>
        [Description("timUserGroupState")]
        TimUserGroupState = 1,
    }
}
