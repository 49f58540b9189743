using Common.IM.TIMEntity.Message;

namespace Common.IM.Model
{
    /// <summary>
    /// 上传进度信息【文件元素】.
    /// </summary>
    /// <seealso cref="AbstractProgressInfo" />
    public class ElemUploadProgressInfo : AbstractProgressInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ElemUploadProgressInfo" /> class.
        /// </summary>
        /// <param name="messageInfo">The message information.</param>
        /// <param name="index">The index.</param>
        /// <param name="curSize">Size of the current.</param>
        /// <param name="totalSize">Size of the total.</param>
        public ElemUploadProgressInfo(Message messageInfo, uint index, uint curSize, uint totalSize) : base(curSize, totalSize)
        {
            // The message is kept so that progress reports can be traced back to the message being
            // uploaded.
            MessageInfo = messageInfo;
            // Index picks out which element of the message this progress applies to.
            Index = index;
        }

        /// <summary>
        /// 消息ID.
        /// </summary>
        /// <value>The message identifier.</value>
        public Message MessageInfo { get; }

        /// <summary>
        /// 元素索引.
        /// </summary>
        /// <value>The index.</value>
        public uint Index { get; }
    }
}
