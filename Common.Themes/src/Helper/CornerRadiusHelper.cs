/*
 * Lets a Border keep only some of its corner radii. FilterCornerRadius holds four comma-separated
 * flags in TopLeft, TopRight, BottomRight, BottomLeft order; a corner flagged "1" keeps its
 * current radius and every other corner is set to zero. The filter is applied when the property
 * changes. For a Border that is not yet loaded, it is applied again on Loaded and then on every
 * CornerRadius change until Unloaded.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Common.Themes.Helper
{
    /// <summary>
    /// 圆角帮助类
    /// </summary>
    public static class CornerRadiusHelper
    {
        public static readonly DependencyProperty FilterCornerRadiusProperty =
            DependencyProperty.RegisterAttached("FilterCornerRadius", typeof(string),
                typeof(CornerRadiusHelper), new PropertyMetadata(default(string), FilterCornerRadiusPropertyChangedCallback));

        private static void FilterCornerRadiusPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(!(d is Border br))
            {
                return;
            }

            var str = e.NewValue?.ToString();
            // A null, empty or whitespace value leaves the Border as it is; the effect of an
            // earlier filter is not undone.
            if(string.IsNullOrWhiteSpace(str))
            {
                return;
            }

            SetCornerRadius(br, str);
            // An already loaded Border is filtered only this once and gets no CornerRadius
            // listener.
            if(!br.IsLoaded)
            {
                br.Loaded += (sender, args) =>
                {
                    BrOnLoaded(br, str);
                };
            }
        }

        /// <summary>
        /// 处理样式改变，故通过监听
        /// </summary>
        /// <param name="br"></param>
        /// <param name="str"></param>
        private static void BrOnLoaded(Border br, string str)
        {
            SetCornerRadius(br, str);
            // Each style change resets CornerRadius, so the filter is applied again. Setting
            // CornerRadius in SetCornerRadius raises this notification once more, and that call
            // writes the same values. The descriptor holds the Border strongly, so the listener is
            // removed on Unloaded and added again on the next Loaded.
            var descriptor = DependencyPropertyDescriptor.FromProperty(Border.CornerRadiusProperty, typeof(Border));
            EventHandler changed = (sender, args) =>
            {
                SetCornerRadius(br, str);
            };
            descriptor.AddValueChanged(br, changed);
            RoutedEventHandler unloaded = null;
            unloaded = (sender, args) =>
            {
                descriptor.RemoveValueChanged(br, changed);
                br.Unloaded -= unloaded;
            };
            br.Unloaded += unloaded;
        }

        private static void SetCornerRadius(Border br, string str)
        {
            // The value needs at least four comma-separated parts, and parts past the fourth are
            // ignored. A part such as " 1" with a space does not equal "1". For example, "1,0,0,1"
            // on a radius of 8 at every corner gives 8,0,0,8, and applying it again gives the same
            // result.
            var strs = str.Split(new char[]
            {
                ','
            });
            var cornerRadius = new CornerRadius(0.0, 0.0, 0.0, 0.0);
            if(strs[0] == "1")
            {
                cornerRadius.TopLeft = br.CornerRadius.TopLeft;
            }

            if(strs[1] == "1")
            {
                cornerRadius.TopRight = br.CornerRadius.TopRight;
            }

            if(strs[2] == "1")
            {
                cornerRadius.BottomRight = br.CornerRadius.BottomRight;
            }

            if(strs[3] == "1")
            {
                cornerRadius.BottomLeft = br.CornerRadius.BottomLeft;
            }

            br.CornerRadius = cornerRadius;
        }

        public static void SetFilterCornerRadius(DependencyObject element, string value)
        {
            element.SetValue(FilterCornerRadiusProperty, value);
        }

        public static string GetFilterCornerRadius(DependencyObject element)
        {
            return (string)element.GetValue(FilterCornerRadiusProperty);
        }
    }
}
