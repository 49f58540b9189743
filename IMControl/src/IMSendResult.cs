using Common.IM.TIMEntity.Message.Elem;

namespace IMControl
{
    /// <summary>
    /// 一次发送的内容，每个元素作为一条消息发出
    /// </summary>
    public class IMSendResult
    {
        public Elem[] ElemDatas { get; set; }

        /// <summary>
        /// 是否为文件发送
        /// </summary>
        public bool IsFile { get; set; }

        public string TaskId { get; set; }
    }

    /// <summary>
    /// 消息输入类型
    /// </summary>
    public enum IMUIInputMsgType
    {
        /// <summary>
        /// 正常输入
        /// </summary>
        Input = 0,
        /// <summary>
        /// 单人禁言
        /// </summary>
        Forbid = 1,
        /// <summary>
        /// 全员禁言
        /// </summary>
        AllForbid = 2
    }
}
