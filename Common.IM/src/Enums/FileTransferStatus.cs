namespace Common.IM.Enums
{
    /// <summary>
    /// The numeric values follow a send path (1–3), a receive path (4–6) and then the terminal
    /// states.
    /// </summary>
    public enum FileTransferStatus
    {
        /// <summary>
        /// 无(无附件)
        /// </summary>
        None = 0,

        /// <summary>
        /// 正在发送
        /// </summary>
        FileSending = 1,

        /// <summary>
        /// 发送完成
        /// </summary>
        FileSendComplete = 2,
        
        /// <summary>
        /// 完成打开
        /// </summary>
        FileOpen = 3,

        /// <summary>
        /// 可以接收
        /// </summary>
        FileReceive = 4,

        /// <summary>
        /// 正在接收
        /// </summary>
        FileDownloading = 5,

        /// <summary>
        /// 接收完成
        /// </summary>
        FileDownloadComplete = 6,

        /// <summary>
        /// 附件过期了
        /// </summary>
        FileOverDate = 7,
        /// <summary>
        /// The two failure states come after the expired state and are the highest values.
        /// </summary>
        SendFailed = 8,
        ReciveFailed = 9,
      
    }
}
