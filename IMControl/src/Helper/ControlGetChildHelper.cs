/*
 * Finds, depth first, the first T below a parent whose Name equals name, or any T when name is
 * null or empty.
 */
using System.Windows;
using System.Windows.Media;

namespace IMControl.Helper
{
    public static class ControlGetChildHelper
    {
        /// <summary>
        /// 获取自己控件下面的子控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static T GetChildObject<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            T grandChild = null;
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(parent) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(parent, i);
                // Because | binds tighter than &&, the cast runs only when child is T, and an
                // empty name matches any T.
                if (child is T && ((T)child).Name == name | string.IsNullOrEmpty(name))
                {
                    return (T)child;
                }
                else
                {
                    // A child that does not match has its whole subtree searched before its next
                    // sibling.
                    grandChild = GetChildObject<T>(child, name);
                    if (grandChild != null)
                        return grandChild;
                }
            }
            return null;
        }
    }
}
