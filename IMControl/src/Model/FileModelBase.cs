/*
 * Holds one file-transfer item for data binding: each setter stores its value and raises
 * PropertyChanged so bound views refresh. Setting TransferStatus runs an overridable hook that
 * recomputes IsFileTransfering. Setting TransferProgress above 99 forces the status to
 * FileDownloadComplete, which in turn clears that flag. Setting TotalSize derives the readable
 * FileSizeString, while FileName hides a leading part when the stored name has exactly three
 * underscore-separated pieces.
 */
using System;
using System.ComponentModel;
using Common.IM.Enums;

namespace IMControl.Model
{
    public abstract class FileModelBase : INotifyPropertyChanged
    {
        private string fileName;
        private int transferProgress;
        private FileStatusTag tag;

        /// <summary>
        /// Unlike most properties here, Tag and FileId raise no change notification.
        /// </summary>
        public FileStatusTag Tag
        {
            get => tag;
            set => tag = value;
        }

        public string FileId { get; set; }

        private FileTransferStatus transferStatus;

        public FileTransferStatus TransferStatus
        {
            get { return transferStatus; }
            set
            {
                transferStatus = value;
                NotifyPropertyChanged("TransferStatus");

                // The hook runs after the status notification, so listeners see the new status
                // before IsFileTransfering raises its own event.
                TransferStatusChanged();
            }
        }
        protected virtual void TransferStatusChanged()
        {
            // The flag is true only while sending or downloading; any other status clears it.
            IsFileTransfering = transferStatus == FileTransferStatus.FileSending || transferStatus == FileTransferStatus.FileDownloading;
        }

        public string FileName
        {
            get
            {
                if (fileName != null)
                {
                    // "a_b_report.pdf" gives "report.pdf"; "a_b_c_d.pdf" has four pieces and is
                    // returned whole. The setter always keeps the raw name.
                    string[] parts = fileName.Split('_');
                    if (parts.Length == 3)
                    {
                        return parts[2];
                    }
                }
                return fileName;
            }
            set
            {
                fileName = value;
                NotifyPropertyChanged("FileName");
            }

        }
        public int TransferProgress
        {
            get
            {
                return transferProgress;
            }
            set
            {
                transferProgress = value;
                NotifyPropertyChanged("TransferProgress");
                // Any value from 100 upward, uploads included, sets FileDownloadComplete, even
                // when the status already holds it, so status events fire again.
                if (value > 99)
                {
                    TransferStatus = FileTransferStatus.FileDownloadComplete;
                }
            }
        }

        private long curSize;

        public long CurSize
        {
            get { return curSize; }
            set
            {
                curSize = value;
                NotifyPropertyChanged("CurSize");
            }
        }

        private long totalSize;

        public long TotalSize
        {
            get { return totalSize; }
            set
            {
                totalSize = value;
                // TotalSize raises no event itself; only FileSizeString notifies.
                SetTotalSize(value);
            }
        }



        private string filepath;
        public string FilePath
        {
            get
            {
                return filepath;
            }
            set
            {
                if (filepath != value)
                {
                    if (value?.StartsWith("file:") == true)
                    {
                        filepath = value.Replace("file:///", "");
                    }
                    else
                    {
                        filepath = value;
                    }
                    NotifyPropertyChanged("FilePath");
                }
            }
        }

        private bool isFileTransfering;
        public bool IsFileTransfering
        {
            get
            {
                return isFileTransfering;
            }
            set
            {
                isFileTransfering = value;
                NotifyPropertyChanged("IsFileTransfering");
            }
        }

        private string fileSizeString;
        public string FileSizeString
        {
            get
            {
                return fileSizeString;
            }
            set
            {

                fileSizeString = value;
                NotifyPropertyChanged("FileSizeString");
            }
        }

        protected void SetTotalSize(long value)
        {
            // 512 gives "512Byte", 1536 gives "1.5KB", 3145728 gives "3.0MB". There is no larger
            // unit, so 2 GiB shows as "2048.0MB". The "f1" format follows the current culture.
            uint kb = 1024;
            long mb = kb * kb;
            if (value < kb)
            {
                FileSizeString = value.ToString() + "Byte";
            }
            else
            {
                if (value < mb)
                {
                    FileSizeString = (value / (double)kb).ToString("f1") + "KB";
                }
                else
                {
                    FileSizeString = (value / (double)mb).ToString("f1") + "MB";
                }
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The property name is passed as a string literal and must match the property's name
        /// exactly, or bindings won't refresh.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }


}
