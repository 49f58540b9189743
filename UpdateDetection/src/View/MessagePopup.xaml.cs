/*
 * A custom WPF message dialog with a title, text and OK/Cancel buttons; its ShowDialog returns a
 * MessageBoxResult instead of a nullable bool. The button handlers store the choice in a private
 * property and then close the window. Closing any other way keeps the value set at construction:
 * Cancel from the button-configuring constructor, or None from the parameterless one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UpdateDetection.View
{
    /// <summary>
    /// MessagePopup.xaml 的交互逻辑
    /// </summary>
    public partial class MessagePopup : Window
    {
        /// <summary>
        /// 对话框返回值
        /// </summary>
        private MessageBoxResult DialogResult { get; set; }

        /// <summary>
        /// 弹出消息框构造
        /// </summary>
        /// <param name="title">对话框标题</param>
        /// <param name="caption">对话框内容</param>
        /// <param name="buttons">按钮</param>
        /// <param name="image">背景图</param>
        public MessagePopup(string title, string caption,
            MessageBoxButton buttons = MessageBoxButton.OKCancel,
            MessageBoxImage image = MessageBoxImage.Asterisk)
            : this()
        {
            lbnaturalName.Content = title;
            this.txtMessage.Text = caption;
            // Only OK and OKCancel change the buttons; any other MessageBoxButton value leaves
            // them as the XAML defines them.
            switch (buttons)
            {
                case MessageBoxButton.OK:
                    OkButton.Visibility = Visibility.Visible;
                    CancelButton.Visibility = Visibility.Hidden;
                    OkButton.Content = "确定";
                    break;
                case MessageBoxButton.OKCancel:
                    CancelButton.Visibility = Visibility.Visible;
                    OkButton.Visibility = Visibility.Visible;
                    OkButton.Content = "确定";
                    CancelButton.Content = "取消";
                    break;
                default:
                    break;
            }
            // Cancel is the default, so closing without a button click, for example through the
            // title-bar close button, reports Cancel.
            DialogResult = MessageBoxResult.Cancel;
        }

        /// <summary>
        /// IEM消息框
        /// </summary>
        public MessagePopup()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">传递的事件信息</param>
        private void Ok_Button_Click(object sender, RoutedEventArgs e)
        {
            // This sets the class's own MessageBoxResult property, which hides
            // Window.DialogResult, so it does not close the window by itself and Close is still
            // needed.
            DialogResult = MessageBoxResult.OK;
            this.Close();
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">传递的事件信息</param>
        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = MessageBoxResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 重写对话框显示方法
        /// </summary>
        /// <returns>结果</returns>
        public new MessageBoxResult ShowDialog()
        {
            // Because of new, this method runs only through a MessagePopup-typed reference; called
            // through a Window reference, the base method returns bool?. It blocks until the
            // window closes.
            base.ShowDialog();
            return DialogResult;
        }

        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        /// <param name="sender">事件触发者对象</param>
        /// <param name="e">传递的事件信息</param>
        private void Window_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">传递的事件信息</param>
        private void WMbtClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 拖动窗口
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">传递的事件信息</param>
        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left mouse button is down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
