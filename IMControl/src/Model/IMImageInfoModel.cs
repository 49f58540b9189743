/*
 * Bindable model for an image message whose FilePath begins as a loading placeholder. Status
 * changes from the base class swap it for an error or expired image, and StatusText raises its own
 * change notification. The received Message is fixed by the constructor.
 */
using Common.IM.Enums;
using Common.IM.TIMEntity.Message;
using System;
using System.Windows;

namespace IMControl.Model
{
    public class IMImageInfoModel : FileModelBase
    {
        /// <summary>
        /// The three images are pack URIs into the IMControl assembly's resources, not files on
        /// disk.
        /// </summary>
        static readonly String DefaultImg = "pack://application:,,,/IMControl;Component/Themes/Images/msg/fileLoading.png";
        static readonly String FaildImg = "pack://application:,,,/IMControl;Component/Themes/Images/msg/downloadError.png";
        static readonly String OverDateImg = "pack://application:,,,/IMControl;Component/Themes/Images/msg/fileoverdate.jpg";
        /// <summary>
        /// 大图地址
        /// </summary>
        public String LargePicPath { get; set; }
        private Message message;
        private String statustxt;
        public IMImageInfoModel(Message msg)
        {
            this.message = msg;
            // The placeholder stays until a caller sets a real path or a failed or expired status
            // replaces it.
            this.FilePath = DefaultImg;
        }

        #region 状态文字
        /// <summary>
        /// The base runs first. SendFailed and ReciveFailed switch to the error image, and FileOverDate
        /// to the expired image. FileSendComplete only sets the status text and keeps the current FilePath.
        /// </summary>
        protected override void TransferStatusChanged()
        {
            base.TransferStatusChanged();
            if (this.TransferStatus == Common.IM.Enums.FileTransferStatus.SendFailed || this.TransferStatus == Common.IM.Enums.FileTransferStatus.ReciveFailed)
            {
                this.FilePath = FaildImg;
            }
            else if (this.TransferStatus == Common.IM.Enums.FileTransferStatus.FileSendComplete)
            {
                this.StatusText = "已发送";
            }
            else if (this.TransferStatus == Common.IM.Enums.FileTransferStatus.FileOverDate)
            {
                this.FilePath = OverDateImg;
            }
        }

        /// <summary>
        /// 接收的MSG BODY 对象
        /// </summary>
        public Message MsgItem
        {
            get { return message; }
        }

        public String StatusText
        {
            get { return statustxt; }
            // The notification is raised even when the new text equals the old one.
            set { statustxt = value; NotifyPropertyChanged("StatusText"); }
        }

        #endregion
    }
}
