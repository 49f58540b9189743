namespace MicroLecturer.Model
{
    /// <summary>
    /// 需要在前台显示自己最后一条消息
    /// </summary>
    public interface IShowLastMessage
    {
        /// <summary>
        /// Read-only MsgTo holds a group name for groups and a user id for single chats.
        /// </summary>
        string MsgId { get; set; }
        bool IsRevoke { get; set; }
        string Message { get; set; }
        /// <summary>
        /// 消息的发送者
        /// </summary>
        string MsgFromUser { get; set; }
        /// <summary>
        /// 消息的时间
        /// </summary>
        string Time { get; set; }
        /// <summary>
        /// 消息发送的目标
        /// 群：群名
        /// 单聊：userid
        /// 
        /// </summary>
        string MsgTo { get; }
        /// <summary>
        /// 会话名称
        /// </summary>
        string UserName { get; set; }
    }
}
