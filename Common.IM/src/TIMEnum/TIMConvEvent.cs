/*
 * Conversation event kinds (add, delete, update); each Description explains in Chinese when the
 * event fires.
 */
using System.ComponentModel;

namespace Common.IM.TIMEnum
{
    /// <summary>
    /// 会话事件类型
    /// </summary>
    public enum TIMConvEvent
    {
        [Description("会话新增,例如收到一条新消息,产生一个新的会话是事件触发")]
        Add = 0,
        [Description("会话删除,例如自己删除某会话时会触发")]
        Del = 1,
        [Description("会话更新,会话内消息的未读计数变化和收到新消息时触发")]
        Update = 2,
    }
}
