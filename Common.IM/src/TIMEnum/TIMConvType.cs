/*
 * Conversation kinds: zero marks an invalid conversation, followed by one-to-one, group and system
 * conversations.
 */
using System.ComponentModel;

namespace Common.IM.TIMEnum
{
    /// <summary>
    /// 会话类型
    /// </summary>
    public enum TIMConvType
    {
        [Description("无效会话")]
        Invalid = 0,
        [Description("个人会话")]
        C2C = 1,
        [Description("群组会话")]
        Group = 2,
        [Description("系统会话")]
        System = 3,
    }
}
