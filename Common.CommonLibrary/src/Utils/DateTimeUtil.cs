using System;

namespace Common.CommonLibrary.Utils
{
    /// <summary>
    /// 时间戳与本地时间互转（Unix 纪元起算）
    /// </summary>
    public static class DateTimeUtil
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 本地时间转毫秒时间戳
        /// </summary>
        public static long DateTimeToLongTimeStamp(DateTime time)
        {
            return (long)(time.ToUniversalTime() - Epoch).TotalMilliseconds;
        }

        /// <summary>
        /// 本地时间转秒时间戳
        /// </summary>
        public static long DateTimeToTimeStamp(DateTime time)
        {
            return (long)(time.ToUniversalTime() - Epoch).TotalSeconds;
        }

        /// <summary>
        /// 毫秒时间戳转本地时间
        /// </summary>
        public static DateTime LongTimeStampToDateTime(long timeStamp)
        {
            return Epoch.AddMilliseconds(timeStamp).ToLocalTime();
        }

        /// <summary>
        /// 秒时间戳转 "yyyy-MM-dd HH:mm:ss" 文本
        /// </summary>
        public static string TimeStampToString(long timeStamp)
        {
            return Epoch.AddSeconds(timeStamp).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
