namespace MicroLecturer.Model.Enums
{
   /// <summary>
   /// Enum names are used as strings, such as window keys, so renaming a member changes those keys.
   /// </summary>
   public enum ConvHeaderType
    {
        /// <summary>
        /// 系统信息
        /// </summary>
        SYSTEM_MSG,
        /// <summary>
        /// 班务
        /// </summary>
        CLASS_REMINDER,
        /// <summary>
        /// 答疑
        /// 问答
        /// </summary>
        QUIZ_ASSIGNMENT,
        /// <summary>
        /// 直播
        /// </summary>
        LIVE_MSG,
        /// <summary>
        /// 群聊
        /// </summary>
        CHAT_GROUP,
        /// <summary>
        /// 单聊
        /// </summary>
        CHAT_C2C,
        /// <summary>
        /// 广播
        /// </summary>
        BORADCAST
    }
}
