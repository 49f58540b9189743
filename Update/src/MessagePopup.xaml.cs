/*
 * A custom modal message box. The full constructor fills the title and text and shows either OK or
 * OK and Cancel. The click handlers record a MessageBoxResult and close the window, and ShowDialog
 * blocks until the window closes, then returns the recorded value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UpdateDepend
{
    /// <summary>
    /// MessagePopup.xaml 的交互逻辑
    /// </summary>
    public partial class MessagePopup
    {
        /// <summary>
        /// Hides Window.DialogResult with a MessageBoxResult, so callers get OK or Cancel rather
        /// than a nullable bool.
        /// </summary>
        private MessageBoxResult DialogResult { get; set; }

        public MessagePopup( string title, string caption, MessageBoxButton buttons = MessageBoxButton.OKCancel, MessageBoxImage image = MessageBoxImage.Asterisk)
            : this()
        {
            this.lbnaturalName.Content = title;
            this.txtMessage.Text = caption;

            // Only OK and OKCancel are handled; any other value leaves the buttons' visibility and
            // text as the XAML sets them.
            switch (buttons)
            {
                case MessageBoxButton.OK:
                    this.OkButton.Visibility = Visibility.Visible;
                    this.CancelButton.Visibility = Visibility.Collapsed;
                    OkButton.Content = "确定";
                    break;
                case MessageBoxButton.OKCancel:
                    this.CancelButton.Visibility = Visibility.Visible;
                    this.OkButton.Visibility = Visibility.Visible;
                    OkButton.Content = "确定";
                    CancelButton.Content = "取消";
                    break;
            }
            // Cancel is the default, so closing through the close button or any other route counts
            // as a cancel. The parameterless constructor skips this and leaves None.
            this.DialogResult = MessageBoxResult.Cancel;


        }

        public MessagePopup()
        {
            this.InitializeComponent();
        }
        private void Ok_Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = System.Windows.MessageBoxResult.OK;
            this.Close();
        }

        /// <summary>
        /// 绑定取消按钮的点击事件
        /// </summary>
        /// <param name="sender"> 触发事件的控件 </param>
        /// <param name="e"> 路由事件数据 </param>
        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = System.Windows.MessageBoxResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Hides the base ShowDialog. The base call blocks until Close, after which the value set
        /// by a click handler, or the default, is returned.
        /// </summary>
        public MessageBoxResult ShowDialog()
        {
            //// 这个方法用以展示当前窗体，并将上一个窗体禁用
            base.ShowDialog();
            return this.DialogResult;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
          
        }

        private void WMbtClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the state is checked first.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
