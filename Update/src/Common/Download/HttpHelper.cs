using System;
using UpdateDepend.Models.Download;

namespace UpdateDepend.Common.Download
{
    public class HttpHelper
    {
        /// <summary>
        /// 获取时间字符串
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string GetTimeStr(TimeSpan time)
        {
            // Spans over 3 days show a fixed message; below that the whole hours, minutes and
            // seconds print, so a 1.5-day span shows "36:00:00".
            if (time.TotalDays > 3)
            {
                return "超过3天";
            }
            else
            {
                return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
            }
        }
        /// <summary>
        /// 获取文件大小的字符串
        /// </summary>
        /// <param name="fileSize"></param>
        /// <returns></returns>
        public static string GetByteSizeStr(long fileSize)
        {
            string str = "";
            long innerfile = 0;
            innerfile = fileSize;
            // Negative sizes fall into this branch, so -5 prints "-5.00 Byte".
            if (innerfile < 1024)
            {
                str = innerfile.ToString("F2") + " Byte";
            }
            else if (innerfile >= 1024 && innerfile < 1048576)
            {
                // Thresholds are powers of 1024; for example 1536 bytes prints "1.50 K" and
                // 1048576 bytes prints "1.00 M".
                str = (innerfile / (double)1024).ToString("F2") + " K";
            }
            else if (innerfile >= 1048576 && innerfile < 1073741824)
            {
                str = (innerfile / (double)1024 / 1024).ToString("F2") + " M";
            }
            else if (innerfile >= 1073741824)
            {
                str = (innerfile / (double)1024 / 1024 / 1024).ToString("F2") + " G";
            }
            return str;
        }
    }
}
