/*
 * Hosts a ChromiumWebBrowser in the control's grid alongside the loading and load-error views from
 * the XAML. The error view starts collapsed.
 */
using System.Windows;
using System.Windows.Controls;
using CefSharp;
using CefSharp.Wpf;
using CommonLibrary.CefSharp.Handler;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace CommonLibrary.CefSharp.Controls
{
    /// <summary>
    /// H5Control.xaml 的交互逻辑
    /// </summary>
    public partial class H5Control : UserControl
    {

        public H5Control()
        {
            InitializeComponent();
            LoadErrorControl.Visibility = Visibility.Collapsed;
            Browser.UseLayoutRounding = true;
            RenderOptions.SetBitmapScalingMode(Browser, BitmapScalingMode.LowQuality);
            Browser.Margin = new Thickness(3, 0, 3, 3);
            // Index 0 puts the browser first in the grid, so the later children (the loading and
            // error views) draw on top of it.
            Grd.Children.Insert(0, Browser);

        }
        /// <summary>
        /// Created by the initializer before the constructor body runs. Assigning another browser
        /// later does not place it in the grid.
        /// </summary>
        public ChromiumWebBrowser Browser { get; set; } = new ChromiumWebBrowser();
    }
}
