/*
 * Combines the values of a multi-binding into one Visibility. Each value counts as true only if it
 * is a boxed bool true, the values are tested against all or any, and a passing test gives
 * Visible, otherwise Collapsed. An empty value set passes the all test but fails the any test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Common.Themes.Converter
{
    public class MultiBoolToVisibility : IMultiValueConverter
    {
        /// <summary>
        /// 1 和关系 所有为true返回显示
        /// 2 或关系 某个为true返回显示
        /// </summary>
        public int ConvertType { get; set; }
        /// <summary>
        /// 布尔值取反
        /// </summary>
        public bool IsReverse { get; set; }
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var list = GetBoolValues(values);
            // With IsReverse the test looks for false instead, so under ConvertType 1 the inputs
            // {false, false} give Visible.
            var checkVal = !IsReverse;
            bool res;
            switch(ConvertType)
            {
                case 1:
                    res = list.All(m => m == checkVal);
                    break;
                case 2:
                    res = list.Any(m => m == checkVal);
                    break;
                default:
                    throw new NotSupportedException("converttype error");
            }
            
            return res ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        private IEnumerable<bool> GetBoolValues(object[] values)
        {
            foreach(var val in values)
            {
                // Null, DependencyProperty.UnsetValue or any non-bool counts as false, so under
                // ConvertType 2 with IsReverse set a single missing value is enough to give
                // Visible.
                yield return val is bool && (bool)val;
            }
        }
    }
}
