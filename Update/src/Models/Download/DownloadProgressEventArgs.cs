/*
 * Progress data for a download. Sizes and elapsed, total and remaining times are each carried both
 * as raw numbers and as preformatted display strings, along with a percent and a speed string.
 */
using System;

namespace UpdateDepend.Models.Download
{
    public class DownloadProgressEventArgs : EventArgs
    {
        public long FileSize { get; set; }

        public string FileSizeStr { get; set; }

        public long DownloadSize { get; set; }

        public string DownloadSizeStr { get; set; }

        public int DownloadPercent { get; set; }

        public string DownloadSpeed { get; set; }

        public long DownloadTime { get; set; }

        public string DownloadTimeStr { get; set; }

        public long TotalTime { get; set; }

        public string TotalTimeStr { get; set; }

        public long RemainTime { get; set; }

        public string RemainTimeStr { get; set; }

    }
}
