/*
 * A WPF control that shows one file message in a chat. It lets the user download the file, open it
 * or show it in its folder. SetMessage must run first: it stores the message, makes the message's
 * file info model the DataContext and binds the TransferStatus dependency property to that model.
 * A status change in the model then reaches IsTransferStatusProperty_Changed, which switches the
 * visible panels. The click handlers read the stored message, so they depend on SetMessage having
 * run and on Dispose not having cleared it.
 */
using Common.CustomControls;
using Common.CustomControls.WPFGif;
using Common.IM;
using Common.IM.Enums;
using Common.Log;
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace IMControl.MsgElems.FileItems
{
    /// <summary>
    /// FileElemUI.xaml 的交互逻辑
    /// </summary>
    public partial class FileElemUI : UserControl, IDisposable
    {
        /// <summary>
        /// Set by SetMessage and read by every button handler; Dispose sets it back to null.
        /// </summary>
        private IMMessageModel timMessage;

        public delegate void StopTransferHandle(Object sender);

        public delegate void DownloadFileHandle(string fileUrl);

        public FileElemUI()
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// Only the reference is kept, so later changes to the message's FileInfoModel show up
        /// here. The model must be an IMControl.Model.IMFileInfoModel; otherwise the as-cast gives
        /// null and SetFileInfoModel throws when it reads FilePath.
        /// </summary>
        public void SetMessage(ref IMMessageModel mesg)
        {
            this.timMessage = mesg;
             IMControl.Model.IMFileInfoModel  fileInfo = mesg.FileInfoModel as IMControl.Model.IMFileInfoModel;

            this.SetFileInfoModel(fileInfo);

            // Invoke runs the relabel on the control's UI thread and waits for it, so the call
            // works from any thread. Only messages sent by the current user get the receive button
            // relabelled.
            Dispatcher.Invoke(() =>
            {
                if (timMessage.IMMessage.IsFromSelf)
                {
                    this.BtnFileReceive.Content = "下载"; 
                }
            });
        }

        private void SetFileInfoModel(IMControl.Model.IMFileInfoModel model)
        {
            this.DataContext = model;

            // The binding source is set to the model directly, so the binding does not follow any
            // later DataContext changes.
            var bindingPara = new System.Windows.Data.Binding("TransferStatus");
            bindingPara.Source = this.DataContext;
            // After this binding, a change to the model's TransferStatus sets the dependency
            // property, which runs IsTransferStatusProperty_Changed.
            this.SetBinding(FileElemUI.TransferStatusProperty, bindingPara);
            // With no local path yet, the default image stays, since SetFileIcon needs an
            // extension.
            if (!string.IsNullOrEmpty(model.FilePath))
            {
                SetFileIcon(model.FilePath);
            }
        }

        /// <summary>
        /// 控件的属性定义
        /// </summary>

        #region="控件属性"

        public static readonly DependencyProperty TransferStatusProperty
         = DependencyProperty.Register("TransferStatus", typeof(Common.IM.Enums.FileTransferStatus),
         typeof(UserControl),
         new FrameworkPropertyMetadata(Common.IM.Enums.FileTransferStatus.None,
             new PropertyChangedCallback(IsTransferStatusProperty_Changed)));

        /// <summary>
        /// 文件传输状态
        /// </summary>
        public Common.IM.Enums.FileTransferStatus TransferStatus
        {
            get { return (Common.IM.Enums.FileTransferStatus)GetValue(FileElemUI.TransferStatusProperty); }
            set { SetValue(FileElemUI.TransferStatusProperty, value); }
        }

        /// <summary>
        /// Shows one view per status. Statuses not listed, such as the default None, leave
        /// visibility as it was. Hidden keeps the element's layout space, unlike Collapsed.
        /// </summary>
        private static void IsTransferStatusProperty_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            FileElemUI fileBar = (FileElemUI)sender;
            FileTransferStatus fs = (FileTransferStatus)e.NewValue;
            switch (fs)
            {
                case FileTransferStatus.FileOpen:
                case FileTransferStatus.FileDownloadComplete:
                    fileBar.PannelFileOpen.Visibility = Visibility.Visible;
                    fileBar.PannelProgress.Visibility = Visibility.Hidden;
                    fileBar.TxtFileOverDate.Visibility = Visibility.Hidden;
                    fileBar.BtnFileReceive.Visibility = Visibility.Hidden;
                    fileBar.tranferSpanel.Visibility = Visibility.Hidden;
                    fileBar.UpdateLayout();
                    break;
                // Unlike the download states, this one hides the speed and status texts one by one
                // and leaves tranferSpanel as it was.
                case FileTransferStatus.FileOverDate:
                    fileBar.PannelFileOpen.Visibility = Visibility.Hidden;
                    fileBar.PannelProgress.Visibility = Visibility.Hidden;
                    fileBar.TxtFileOverDate.Visibility = Visibility.Visible;
                    fileBar.TxtTransferSpeech.Visibility = Visibility.Hidden;
                    fileBar.TxtTransferStatus.Visibility = Visibility.Hidden;
                    fileBar.BtnFileReceive.Visibility = Visibility.Hidden;
                    break;
                case FileTransferStatus.FileReceive:
                    fileBar.PannelFileOpen.Visibility = Visibility.Hidden;
                    fileBar.PannelProgress.Visibility = Visibility.Hidden;
                    fileBar.TxtFileOverDate.Visibility = Visibility.Hidden;
                    fileBar.TxtTransferSpeech.Visibility = Visibility.Hidden;
                    fileBar.TxtTransferStatus.Visibility = Visibility.Hidden;
                    fileBar.BtnFileReceive.Visibility = Visibility.Visible;
                    break;
                case FileTransferStatus.FileDownloading:
                    fileBar.PannelFileOpen.Visibility = Visibility.Hidden;
                    fileBar.PannelProgress.Visibility = Visibility.Visible;
                    fileBar.TxtFileOverDate.Visibility = Visibility.Hidden;
                    // Tag holds 0 while downloading and 1 while sending (see FileSending below),
                    // so both share one status text element.
                    fileBar.TxtTransferStatus.Tag = 0;
                    fileBar.BtnFileReceive.Visibility = Visibility.Hidden;
                    fileBar.tranferSpanel.Visibility = Visibility.Visible;
                    break;
                case FileTransferStatus.FileSending:
                    fileBar.PannelFileOpen.Visibility = Visibility.Hidden;
                    fileBar.PannelProgress.Visibility = Visibility.Visible;
                    fileBar.TxtFileOverDate.Visibility = Visibility.Hidden;
                    fileBar.TxtTransferSpeech.Visibility = Visibility.Visible;
                    fileBar.TxtTransferStatus.Visibility = Visibility.Visible;
                    fileBar.TxtTransferStatus.Tag = 1;
                    fileBar.BtnFileReceive.Visibility = Visibility.Hidden;
                    break;
            }

        }
        #endregion

        public event StopTransferHandle StopTransfer;

        private void BtnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            // An empty path means nothing has been stored locally, so the click does nothing.
            string filepath = this.timMessage.FileInfoModel.FilePath;
            if (string.IsNullOrEmpty(filepath))
            {
                return;
            }

            // If the file vanished after download, the item goes back to FileReceive, which shows the
            // receive button again so the user can fetch it anew.
            if(!File.Exists(filepath.Trim()))
            {
                DialogView.DialogHelper.ShowDialog("文件已被移动或删除，请重新下载。");
                timMessage.FileInfoModel.TransferStatus = FileTransferStatus.FileReceive;
                return;
            }
            try
            {
                // UseShellExecute makes the OS open the file with the program associated with its
                // type, not run it as a process image. A failure is only logged, with the path and
                // the app base directory; no dialog is shown.
                System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(filepath);
                psi.UseShellExecute = true;
                System.Diagnostics.Process.Start(psi);
            }
            catch (Exception ex)
            {
                ComLogHelper.Error(this.GetType(), "#openfile error" + filepath + "#,  apprundir=" + AppDomain.CurrentDomain.BaseDirectory, ex);
            }


        }

        private void BtnOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            string filepath = this.timMessage.FileInfoModel.FilePath;
            if (string.IsNullOrEmpty(filepath) == false)
            {
                // The /select switch opens the containing folder with the file highlighted. Quotes
                // are removed from the path so it stays one quoted argument. The file's existence
                // is not checked here.
                System.Diagnostics.Process.Start("Explorer.exe", "/select,\"" + filepath.Replace("\"", string.Empty) + "\"");
            }
        }

        /// <summary>
        /// Clears the message's download callback and this control's link to the message. If the
        /// message has no file info model, both are left in place.
        /// </summary>
        public void Dispose()
        {
            if (timMessage != null && timMessage.FileInfoModel != null)
            {
                timMessage.DownloadAction = null;
                timMessage = null;
            }
        }

        /// <summary>
        /// Gets the icon from the extension alone, so it works even when the real file is absent.
        /// For "report.pdf" it creates an empty file in the temp folder named a new GUID in "N"
        /// form (32 hex digits) plus ".pdf". It then asks the shell for the icon associated with
        /// that empty file. An ArgumentException is swallowed, which leaves the current image.
        /// </summary>
        private void SetFileIcon(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return;

            try
            {
                fileName = Path.Combine(Path.GetTempPath(), string.Format("{0}{1}", System.Guid.NewGuid().ToString("N"), Path.GetExtension(fileName)));

                string  fileForlder = Path.GetDirectoryName(fileName);
                if (!Directory.Exists(fileForlder))
                {
                    Directory.CreateDirectory(fileForlder);
                }

                // File.Create returns an open stream; it is disposed at once so the file is closed
                // before the icon is read from it.
                File.Create(fileName).Dispose();
                using (System.Drawing.Icon icon = Icon.ExtractAssociatedIcon(fileName))
                {
                    using (System.Drawing.Bitmap bitmap = icon.ToBitmap())
                    {
                        // Converts the GDI+ bitmap into an ImageSource that WPF can show.
                        this.imgFile.Source = ImageConvert.BitmapToBitmapSource(bitmap);
                    }
                }
            }
            catch (ArgumentException)
            {
            }
        }

        /// <summary>
        /// The status is set to FileDownloading first, so the binding switches the view to the
        /// progress panel before the download starts. DownloadAction then gets the message and its
        /// FilePath.
        /// </summary>
        private void BtnFileReceive_Click(object sender, RoutedEventArgs e)
        {
            ((IMControl.Model.IMFileInfoModel)this.DataContext).TransferStatus = FileTransferStatus.FileDownloading;
            this.timMessage.DownloadAction(this.timMessage, this.timMessage.FileInfoModel.FilePath);
        }

        private void BtnStopTransfer_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
