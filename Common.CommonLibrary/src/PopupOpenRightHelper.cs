using System.Reflection;
using System.Windows;

namespace Common.CommonLibrary
{
    /// <summary>
    /// 菜单与弹出框向右展开，不随平板电脑的“惯用手”设置改变
    /// </summary>
    public static class PopupOpenRightHelper
    {
        /// <summary>
        /// 设置向右展开
        /// </summary>
        public static void SetOpenRight()
        {
            var field = typeof(SystemParameters).GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static);
            if (SystemParameters.MenuDropAlignment && field != null)
            {
                field.SetValue(null, false);
            }
        }
    }
}
