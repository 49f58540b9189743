/*
 * Drives one update from start to finish. On load it kills the running main program and downloads
 * the package over HTTP into a GUID-named zip. It then hands that file to FileUpdate and, on
 * success, saves the new version and starts the program again. Download and update events are
 * posted to the UI thread through Dispatcher.BeginInvoke, and each result ends by closing the
 * window. The selected tab (download or update) decides the title and whether the close button
 * shows; closing during the download goes through the cancel confirmation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using UpdateDepend.Common;
using UpdateDepend.Common.Download;
using UpdateDepend.Models;
using UpdateDepend.Models.Download;
using UpdateDepend.Models.FileUpdate;

namespace UpdateDepend
{
    /// <summary>
    /// WinUpdate.xaml 的交互逻辑
    /// </summary>
    public partial class WinUpdate
    {
        private DownloadArg downloadArg;
        /// <summary>
        /// Stays null until DownloadUpdateFile runs; the cancel handler returns early while it is
        /// null.
        /// </summary>
        private IDownloadHelper download = null;

        /// <summary>
        /// Each read creates a new GUID, so two reads give two different names; the name is read
        /// only once, when the download starts.
        /// </summary>
        private string DownloadFileName
        {
            get
            {
                var guid = System.Guid.NewGuid().ToString();
                return string.Format("{0}.zip", guid);
            }
        }

        public WinUpdate(DownloadArg arg)
        {
            InitializeComponent();
            downloadArg = arg;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribed before the download tab is selected, so that this selection can set the
            // title and buttons.
            tabMain.SelectionChanged += tabMain_SelectionChanged;
            tabDownloadFile.IsSelected = true;
            this.StartDownload();    
        }

        private void tabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabDesZipFile.IsSelected)
            {
                // The update tab hides the close button so replacing files cannot be interrupted
                // from the title bar.
                this.Height = 160;
                txtTitle.Text = "正在更新";
                BtnTitleMinButton.Visibility = Visibility.Visible;
                BtnTitleCloseButton.Visibility = Visibility.Collapsed;
            }
            else if (tabDownloadFile.IsSelected)
            {
                this.Height = 160;
                txtTitle.Text = "正在下载更新文件";
                BtnTitleMinButton.Visibility = Visibility.Visible;
                BtnTitleCloseButton.Visibility = Visibility.Visible;
            }
        }

        private void BtnTitleCloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Acts only during the download, where closing means cancelling. The null event args
            // are never read by the cancel handler.
            if (!tabDesZipFile.IsSelected && tabDownloadFile.IsSelected)
            {
                btnCancelDownload_Click(btnCancelDownload, null);
            }
           
        }

        private void StartDownload()
        {
            //关闭当前运行程序
            this.CloseAppliction(downloadArg.MainProcessName,downloadArg.StartName);
            tabDownloadFile.IsSelected = true;
            // Matches the 0–100 scale of DownloadPercent; ProDownload_OnValueChanged divides by
            // this Maximum.
            proDownload.Maximum = 100;
            this.DownloadUpdateFile();
        }

        private void CloseAppliction(string fileName,string startpath)
        {
          
            // Checks and kills by process name only.
            var isRun=AppOpenClose.IsRun(fileName);
            if (isRun)
            {
                AppOpenClose.Kill(fileName);

            }
            
        }


        /// <summary>
        /// 开始下载更新文件
        /// </summary>
        private void DownloadUpdateFile()
        {
            // A new downloader is created each time, and its handlers are attached before
            // StartDownload so no event is missed.
            download = new HttpDownloadNew();

            //注册http下载完成回调事件
            download.DownloadCompleted += HttpDownloadOnDownloadCompleted;
            //注册http下载进度改变时间
            download.DownloadProgress += HttpDownloadOnDownloadProgress;
            download.StartDownload(downloadArg.DownloadUrl, DownloadFileName, downloadArg.FileSize);
        }


        private void HttpDownloadOnDownloadProgress(object sender, DownloadProgressEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                this.proDownload.Value = e.DownloadPercent;
            }));

        }

        private void HttpDownloadOnDownloadCompleted(object sender, DownloadCompletedEventArgs e)
        {
            
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Success moves on to replacing files. A cancel closes without a message, and
                // every other status shows an error first. Closing ends ShowDialog in App, which
                // exits the process.
                switch (e.Status)
                {
                    case DownloadStatus.Success:
                        this.FileUpdateNow(e.FileName);
                        break;
                    case DownloadStatus.CancelDownload:
                        this.Close();
                        break;
                    case DownloadStatus.CreateFail:
                        this.ShowMessage("创建文件失败，请确保当前用户权限", "错误", MessageBoxButton.OK);
                        this.Close();
                        break;
                    case DownloadStatus.Fail:
                    default:
                        this.ShowMessage("下载更新文件失败，请重试。", "错误", MessageBoxButton.OK);
                        this.Close();
                        break;

                }
            }));
            
        }







        /// <summary>
        /// 更新文件
        /// </summary>
        /// <param name="fileName"></param>
        private void FileUpdateNow(string fileName)
        {
            // Selects the update tab first, hiding the close button, then subscribes before
            // StartUpdate so the first progress event is caught.
            tabDesZipFile.IsSelected = true;
            FileUpdate fileUpdate = new FileUpdate();
            fileUpdate.FileUpdateProgressChanged += fileUpdate_FileUpdateProgressChanged;
            fileUpdate.FileUpdateCompleted += fileUpdate_FileUpdateCompleted;
            fileUpdate.StartUpdate(fileName);
        }

        void fileUpdate_FileUpdateCompleted(object sender, FileUpdateCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (e.FileUpdateStatus)
                {
                    case FileUpdateStatus.Success:
                        //修改版本
                        UpdateConfig.Instance.SaveConfig(downloadArg.ProVersionCode);

                        //重启程序
                        var errMessage = string.Empty;

                        if (!AppOpenClose.Run(downloadArg.StartName, out errMessage))
                        {
                            this.ShowMessage(errMessage, "错误", MessageBoxButton.OK);

                        }
                        this.Close();
                        break;
                    case FileUpdateStatus.Faild:
                        this.ShowMessage(e.Argment, "提示", MessageBoxButton.OK);
                        this.Close();
                        break;
                    default:
                        // Any other status does nothing and leaves the window open.
                        return;

                }
            }));
            

        }

        void fileUpdate_FileUpdateProgressChanged(object sender, FileUpdateProgressChangedEventArgs e)
        {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A Process of -1 carries the total step count in Argument as an int; other
                    // values give the current step and a hint string. Example: (-1, 12) sets
                    // Maximum to 12, then (3, text) sets Value to 3 and shows the text.
                    if (e.Process == -1)
                    {
                        this.proUpdate.Maximum = (int)e.Argument;
                    }
                    else
                    {
                        this.proUpdate.Value = e.Process;
                        this.txtUpdateHint.Text = e.Argument as string;
                    }
                })
                );

        }
        private void btnCancelDownload_Click(object sender, RoutedEventArgs e)
        {
            // Nothing to cancel before the download has started.
            if(download ==null)
                return;
            //先暂停
            download.IsPauseDownload = true;
	        if (ShowMessage("取消下载将停止当前更新，\r\n你确定要停止更新吗？", "提醒") == MessageBoxResult.OK)
	        {
		        download.IsCancelDownload = true;
	        }
	        else
	        {
		        download.IsPauseDownload = false;
	        }
        }




        private void DpnlTitle_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void ProDownload_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var percent = 0;
            // Values above Maximum are clamped to 100%.
            if (e.NewValue > proDownload.Maximum)
            {
                percent = 100;
            }
            else
            {
                // Truncates toward zero: with Maximum 100 and value 37.9 this gives 37.
                percent = (int) (e.NewValue*100/proDownload.Maximum);
            }
            txtDownloadProcess.Text = string.Format("总进度：{0}%", percent);
        }

        private void BtnTitleMinButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private MessageBoxResult ShowMessage(string caption, string title, MessageBoxButton buttons = MessageBoxButton.OKCancel)
        {
            // Owned by this window and centered on it, so it stays modal over the update window.
            var mp = new MessagePopup(title, caption, buttons, MessageBoxImage.Asterisk);
            mp.Owner = this;
            mp.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return mp.ShowDialog();
        }

    }
}
