namespace UpdateDepend.Models.Download
{
    /// <summary>
    /// Outcome codes carried by download completion; only Success means the file is complete.
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// IO错误
        /// </summary>
        IoException,
        /// <summary>
        /// 文件不存在
        /// </summary>
        FileNotExists,
        /// <summary>
        /// 取消下载
        /// </summary>
        CancelDownload,
        /// <summary>
        /// 下载完毕
        /// </summary>
        Success,
        /// <summary>
        /// 操作失败
        /// </summary>
        Fail,
        /// <summary>
        /// 创建文件失败（因为文件可能被占用）
        /// </summary>
        CreateFail,
    }
}
