using System.Windows;
using System.Windows.Controls;
using CefSharp;
using CefSharp.Wpf;
using CommonLibrary.CefSharp.Handler;

namespace CommonLibrary.CefSharp.Controls
{
    /// <summary>
    /// H5Control.xaml 的交互逻辑
    /// </summary>
    public partial class H5Control
    {

        public H5Control()
        {
            InitializeComponent();
            LoadErrorControl.Visibility = Visibility.Collapsed;
        }
    }
}
