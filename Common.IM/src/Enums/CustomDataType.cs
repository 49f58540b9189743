using System.ComponentModel;


namespace Common.IM.Enums
{
    /// <summary>
    /// 消息类型（业务类型）
    /// </summary>
    public enum CustomDataType
    {
        /// <summary>
        /// 未知
        /// </summary>
        [Description("unKnown")]
        UnKnown = 0,

        /// <summary>
        /// 用户自定义的普通文字消息(默认消息类型)
        /// </summary>
        [Description("server_command_message")]
        Command = 1,

        /// <summary>
        /// 用户自定义的按模板定义消息
        /// </summary>
        [Description("server_template_message")]
        Template = 2,

        /// <summary>
        /// 用户与用户间的聊天
        /// </summary>
        [Description("chat")]
        Chat = 3,

        /// <summary>
        /// 用户群聊天
        /// </summary>
        [Description("live")]
        Live = 4,
        /// <summary>
        /// WS业务（主要用户手机要控制PC）
        /// </summary>
        [Description("WS")]
        MobileControl = 5,
       
    }
}
