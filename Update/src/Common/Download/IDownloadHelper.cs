using UpdateDepend.Models.Download;

namespace UpdateDepend.Common.Download
{
    /// <summary>
    /// 下载进度更新事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void DownloadProgressHandel(object sender, DownloadProgressEventArgs e);
    /// <summary>
    /// 下载完毕事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void DownloadCompletedHandel(object sender, DownloadCompletedEventArgs e);
    /// <summary>
    /// 下载
    /// </summary>
    public interface IDownloadHelper
    {
        /// <summary>
        /// Handlers receive the progress and completion event args as defined by these two
        /// delegates.
        /// </summary>
        event DownloadProgressHandel DownloadProgress;
        event DownloadCompletedHandel DownloadCompleted;
        /// <summary>
        /// 暂停（true）/恢复（false）下载
        /// </summary>
        bool IsPauseDownload { get; set; }
        /// <summary>
        /// 取消下载
        /// </summary>
        bool IsCancelDownload { get; set; }
        /// <summary>
        /// 开始下载
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fileName"></param>
        /// <param name="fileSize"></param>
        void StartDownload(string address, string fileName, long fileSize);
    }
}
