using System;

namespace UpdateDepend.Models.Download
{
    /// <summary>
    /// Result of a finished download: status, message or error text, and the file name.
    /// </summary>
    public class DownloadCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// 下载状态
        /// </summary>
        public DownloadStatus Status { get; set; }

        /// <summary>
        /// 下载消息,错误消息
        /// </summary>
        public string Hint { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }
    }

}
