using System;
using System.Globalization;
using System.Windows.Data;

namespace Common.Themes.Converter
{
    public class EqualToBoolConverter : IValueConverter
    {
        /// <summary>
        /// 相等返回true
        /// 结果相反返回false
        /// </summary>
        public EqualToBoolConverter()
        {IsReserve = false;}

        public bool IsReserve { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var val = false;
            // Null equals only null. If just one side is null the result is false, before any
            // inversion.
            if(value == null && parameter == null)
            {
                val = true;
            }
            else if(value != null && parameter != null)
            {
                // Uses value.Equals, so the types must match: an int 1 and a string "1" from XAML
                // are not equal.
                val = value.Equals(parameter);
            }
            else
            {
                val = false;
            }

            if(IsReserve)
            {
                val =! val;
            }
            return val;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the control that becomes equal (true, or false when reversed) writes the
            // parameter; the others leave the source alone.
            return value is bool b && b != IsReserve ? parameter : Binding.DoNothing;
        }
    }
}
