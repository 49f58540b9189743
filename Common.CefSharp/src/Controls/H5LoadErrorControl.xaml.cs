/*
 * Code-behind for a WPF user control whose content is defined entirely in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
namespace CommonLibrary.CefSharp.Controls
{
    /// <summary>
    /// H5LoadErrorControl.xaml 的交互逻辑
    /// </summary>
    public partial class H5LoadErrorControl : UserControl
    {
        public H5LoadErrorControl()
        {
            // Builds the XAML-declared elements; named parts are null until this runs.
            InitializeComponent();
        }
    }
}
