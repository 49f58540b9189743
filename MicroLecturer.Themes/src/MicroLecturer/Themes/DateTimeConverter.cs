// 日期转换器
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls.Primitives;

namespace MicroLecturer.Themes
{
    /// <summary>
    /// 这个主要是显示微博发表时间。
    /// 如果是当天，则显示几点几分，
    /// 如果不是当天，则显示月日，
    /// 如果不是今年，则显示年月日
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class DateTimeConverter : IValueConverter
    {
        /// <summary>
        /// Null or blank input gives an empty string. Other values are parsed and shown by their
        /// age relative to the local clock. Text that fails to parse is returned as it stands.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime now = DateTime.Now;
            string writeTime = value == null ? string.Empty : value.ToString();
            if (string.IsNullOrEmpty(writeTime))
                return string.Empty;
            //避免有些返回两个时间（我也不知道为什么返回两个帖子的时间）
            if (writeTime.Split(':').Length == 4)
                writeTime = writeTime.Substring(0, writeTime.LastIndexOf(':'));
            try
            {
                // Parsing follows the current culture; a value such as 12:30:45:00 has three
                // colons, so the step above cuts it to 12:30:45 first.
                DateTime dt = DateTime.Parse(writeTime);
                // Comparing the yyyyMMdd strings matches on calendar day only, so any time today
                // shows as hour and minute.
                if (dt.ToString("yyyyMMdd").Equals(now.ToString("yyyyMMdd")))
                {
                    return dt.ToString("HH:mm");
                }
                // 同一个月内，数值型显示日期

                // 是这个月，且日期早于今天
                if (dt.Year == now.Year && dt.Month == now.Month && dt.Day < now.Day)
                {
                    // Only earlier days of this month reach here, so the day difference is positive;
                    // a day later this month falls through to MM-dd below.
                    int offset = now.Day - dt.Day;
                    // Example: on the 10th, a post from the 9th gives offset 1 and shows 昨天, while
                    // one from the 5th gives 5 and shows its weekday name.
                    if (offset < 2)
                    {
                        return "昨天";
                    }
                    if (offset < 7)
                    {
                        return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(dt.DayOfWeek);
                    }
                    return dt.ToString("MM-dd");
                }
                // Earlier months of this year land here, so on the 1st a post from the day before
                // shows as MM-dd.
                if (dt.Year == now.Year)
                {
                    return dt.ToString("MM-dd");
                }
                return dt.ToString("yyy-MM-dd");
            }
            catch
            {
                return writeTime;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
