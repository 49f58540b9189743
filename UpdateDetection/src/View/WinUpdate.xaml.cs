/*
 * Update dialog that shows its states by selecting tabs in tabMain: waiting for the version check,
 * already up to date, optional or mandatory update, downloading and installing. ShowWindow stores
 * the check result and either opens the window modally or, if it is already loaded, switches
 * straight to the update view; OnLoaded makes the same choice on first show. The selection handler
 * sets the height, title and caption buttons for each tab. Closing reports a cancel status through
 * the helper depending on the visible tab, and the update button hands the stored result to the
 * helper.
 */
using System;
using System.Windows;
using System.Windows.Input;
using UpdateDetection.Common;
using UpdateDetection.Enum;
using UpdateDetection.Model;

namespace UpdateDetection.View
{
    /// <summary>
    /// Interaction logic for WinUpdate.xaml
    /// </summary>
    internal partial class WinUpdate : Window
    {
        /// <summary>
        /// ShowUpdate, GetNewVersionInfo and the update and closing handlers read this, so it must
        /// be set before either update tab is shown.
        /// </summary>
        private JsonUpdateResult result;
        /// <summary>
        /// Must be set through Helper before the update or close handlers run, since both call it.
        /// </summary>
        private UpdateDetectionHelper helper;

        internal WinUpdate()
        {
            this.InitializeComponent();
            this.Loaded += this.OnLoaded;
            this.Closing += this.OnClosing;
        }

        #region 属性设置
        public UpdateDetectionHelper Helper
        {
            set { helper = value; }
        }

        /// <summary>
        /// 显示更新
        /// </summary>
        /// <param name="result"></param>
        public void ShowWindow(JsonUpdateResult result = null)
        {
            this.result = result;
            // ShowDialog blocks until the window closes. A call made while the window is already
            // loaded only refreshes the update view with the new result.
            if (!IsLoaded)
            {
                ShowDialog();
            }
            else
            {
                ShowUpdate();
            }
        }

        /// <summary>
        /// 不用更新
        /// </summary>
        public void ShowNoRefresh()
        {
            // Queued on the window's dispatcher so it can be called from another thread; it
            // returns before the tab actually changes.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                tabShowVersionIsNew.IsSelected = true;
                txtShowVersionHint.Text = "当前已是最新版本：" +
                                          CommonHelper.GetShowVersion(UpdateConfig.Instance.Config.ProVersionCode);
            }));
        }
        #endregion
          
        #region 事件
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Attached here rather than in the constructor, so it handles only the selections made
            // once the window has loaded.
            tabMain.SelectionChanged += tabMain_SelectionChanged;
            if (null == result)
            {
                tabGetVersion.IsSelected = true;
            }
            else
            {
                ShowUpdate();
            }
        }

        private void tabMain_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Each tab sets its own height, title and caption buttons: 160 for progress and status
            // tabs, 290 for the two tabs showing change notes. On the install tab the close button
            // is collapsed, so the title bar cannot close the window.
            if (tabDesZipFile.IsSelected)
            {
                Height = 160;
                this.txtTitle.Text = "正在更新";
                BtnTitleMinButton.Visibility = Visibility.Visible;
                BtnTitleCloseButton.Visibility = Visibility.Collapsed;
            }
            else if (tabDownloadFile.IsSelected)
            {
                Height = 160;
                this.txtTitle.Text = "正在下载更新文件";
                BtnTitleMinButton.Visibility = Visibility.Visible;
                BtnTitleCloseButton.Visibility = Visibility.Visible;
            }
            else if (tabGetVersion.IsSelected)
            {
                Height = 160;
                this.txtTitle.Text = "软件升级";
                BtnTitleMinButton.Visibility = Visibility.Hidden;
                BtnTitleCloseButton.Visibility = Visibility.Visible;
            }
            else if (tabShowVersionIsNew.IsSelected)
            {
                Height = 160;
                this.txtTitle.Text = "软件升级";
                BtnTitleMinButton.Visibility = Visibility.Hidden;
                BtnTitleCloseButton.Visibility = Visibility.Visible;
            }
            else if (tabUpdateFalse.IsSelected)
            {
                Height = 290;
                this.txtTitle.Text = "软件升级";
                BtnTitleMinButton.Visibility = Visibility.Visible;
                BtnTitleCloseButton.Visibility = Visibility.Visible;
            }
            else if (tabUpdateTrue.IsSelected)
            {
                Height = 290;
                this.txtTitle.Text = "软件升级";
                BtnTitleMinButton.Visibility = Visibility.Visible;
                BtnTitleCloseButton.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 显示更新内容
        /// </summary>
        private void ShowUpdate()
        {
            var curVersion = CommonHelper.GetShowVersion(UpdateConfig.Instance.Config.ProVersionCode);
            // Mandatory and optional updates use separate tabs with their own text controls, so a
            // new field must be filled in both branches.
            if (result.IsMustUpdate)
            {
                tabUpdateTrue.IsSelected = true;
                txtUpdateContent.Text = result.ChangeNote;
                txtCurVersion.Text = curVersion;
                txtNewVersion.Text = GetNewVersionInfo();
            }
            else
            {
                tabUpdateFalse.IsSelected = true;
                txtUpdateContent1.Text = result.ChangeNote;
                txtCurVersion1.Text = curVersion;
                txtNewVersion1.Text = GetNewVersionInfo();
            }
        }

        private string GetNewVersionInfo()
        {
            // Example: version code "0102000123" and FileSize 1536 give "v1.0.2000123/1.50 K".
            return String.Format("{0}/{1}",
                CommonHelper.GetShowVersion(result.NewesProVersionCode), CommonHelper.GetByteSizeStr(result.FileSize));
        }

        // 不更新按钮
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        // 更新
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Continues only on OK. UploadingFunc, if set, can stop the update by returning Key
            // false, and its Value is then shown as the reason.
            if (ShowMessage("下载更新将强制关闭当前运行的程序，\r\n你确定要开始更新吗？", "提醒", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                if (helper.UploadingFunc != null)
                {
                    var res = helper.UploadingFunc.Invoke();
                    if (!res.Key)
                    {
                        ShowMessage(res.Value, "提示", MessageBoxButton.OK);
                        return;
                    }
                }
                helper.StartUpdateExe(result);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void DpnlTitle_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Nothing is reported when closing from the up-to-date tab. The version-check,
            // download and install tabs match no branch, so they report nothing either.
            if (tabShowVersionIsNew.IsSelected || tabShowVersionIsNew.IsSelected)
            {

            }
            else if (tabUpdateTrue.IsSelected)
            {
                // Closing a mandatory update reports CancelUpdateExit, while closing an optional
                // one reports CancelUpdateLogin.
                helper.OnUpdateDetectionCompleted(UpdateStatus.CancelUpdateExit, null);
            }
            else if (tabUpdateFalse.IsSelected)
            {
                // 勾选“不再提醒此版本”后关闭，记下该版本，下次启动不再提示
                if (chkRemind.IsChecked == true)
                {
                    UpdateConfig.Instance.SaveRemineVersion(result.NewesProVersionCode);
                }
                helper.OnUpdateDetectionCompleted(UpdateStatus.CancelUpdateLogin, null);
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnTitleCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnTitleMinButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancelGetVersion_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        internal void ShowMessage(string caption, string title)
        {
            // Queued on the dispatcher so other threads can call it. The window closes once the
            // message is dismissed, so each call ends the dialog.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ShowMessage(caption, title, MessageBoxButton.OK);
                Close();
            }));
        }

        private MessageBoxResult ShowMessage(string caption, string title, MessageBoxButton buttons = MessageBoxButton.OKCancel)
        {
            // MessagePopup takes the title before the caption, the reverse of this method's
            // parameters. Owner and CenterOwner keep the popup centred over this window.
            var messagePopup = new MessagePopup(title, caption, buttons, MessageBoxImage.Asterisk);
            messagePopup.Owner = this;
            messagePopup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            return messagePopup.ShowDialog();
        }
    }
}
