/*
 * Applies a downloaded update package on a background thread. It extracts the archive to a
 * temporary folder under Update, then copies its contents over the application's base directory,
 * backing up every existing file it overwrites. On success it removes the temporary folder, the
 * package and the backups. If any step throws, it copies the backed-up files back and keeps the
 * backup folder when a restore fails. Progress and the result are reported only through the two
 * events, whose handlers run on the worker thread.
 */
using System;
using System.Threading;
using System.IO;
using UpdateDepend.Models.FileUpdate;

namespace UpdateDepend.Common
{
    public class FileUpdate
    {
        
        public delegate void UpdateCompletedHandel(object sender, FileUpdateCompletedEventArgs e);
        public delegate void UpdateProgressChangedHandel(object sender, FileUpdateProgressChangedEventArgs e);
        /// <summary>
        /// 下载文件全路径名称
        /// </summary>
        private string fileName;
        /// <summary>
        /// 下载资料url
        /// </summary>
        private string url;

        private bool isCancelUpdate;

        private bool isPauseUpdate;
        public FileUpdate()
        {
            isCancelUpdate = false;
            isPauseUpdate = false;
        }
        
        public event UpdateCompletedHandel FileUpdateCompleted;
        public event UpdateProgressChangedHandel FileUpdateProgressChanged;
        /// <summary>
        /// 取消下载
        /// </summary>
        public bool IsCancelUpdate
        {
            get
            {
                return isCancelUpdate;
            }
            set
            {
                isCancelUpdate = value;
            }
        }

        /// <summary>
        /// 是否暂停下载
        /// </summary>
        public bool IsPauseDownload
        {
            get
            {
                return isPauseUpdate;
            }
            set
            {
                isPauseUpdate = value;
            }
        }

        /// <summary>
        /// 更新软件
        /// </summary>
        /// <param name="fileName"></param>
        public void StartUpdate(string fileName)
        {
            this.fileName = fileName;
            // A background thread does not keep the process alive; StartUpdate returns at once.
            Thread thread = new Thread(new ThreadStart(StartUpdate));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 更新软件
        /// </summary>
        private void StartUpdate()
        {
            // A missing package reports Faild with a message and touches no files.
            if (IoHelper.IsExistsFile(fileName))
            {
                try
                {
                    // Progress values follow a fixed sequence: percentages during extraction, then
                    // -1 with the total file count as the argument, then the running per-file
                    // count from CopyFile, then 0 and 100 with status text.
                    OnFileUpdateProgressChanged(5, "开始更新...");
                    Thread.Sleep(50);
                    string msg = "开始解压文件...";
                    OnFileUpdateProgressChanged(10, "开始解压文件...");
                    string decomPath = UpdateHelper.GetUpdateFileDecomPath();
                    // Any exception from extraction goes straight to the restore path before
                    // anything has been copied.
                    Update.Common.ZipFileHelper.Decompression(fileName, decomPath);


                    OnFileUpdateProgressChanged(100, "解压完成，开始更新源程序");

                    Thread.Sleep(50);
                    // Counts every extracted file, including ones CopyFile will skip, so the
                    // per-file count can end below this total.
                    int totalCount = IoHelper.GetFileCount(decomPath);

                    OnFileUpdateProgressChanged(-1, totalCount);
                    // CopyFile joins names by plain concatenation, so the destination passed here
                    // must end with a separator.
                    this.CopyFile(decomPath, AppDomain.CurrentDomain.BaseDirectory, 0, "正在更新文件：");
                    OnFileUpdateProgressChanged(0, "更新文件完成，修改版本设置...");

                                
                    OnFileUpdateProgressChanged(100, "更新完成。");
                    // Cleanup runs only after all copies have succeeded; these helpers return
                    // false instead of throwing, so a failed delete does not change the Success
                    // result.
                    IoHelper.DeleteDirectory(UpdateHelper.GetUpdateFileDecomPath());
                    IoHelper.DeleteFile(fileName);
                    IoHelper.DeleteDirectory(UpdateHelper.GetBackupFilePath());

                    Thread.Sleep(100);
                    OnFileUpdateCompleted(FileUpdateStatus.Success);
                }
                catch (Exception e)
                {
                    // On any failure the temporary folder and the package are removed first; then
                    // each file in the backup folder is copied back to the same relative path
                    // under the base directory.
                    LogHelper.ErrorLog(this.GetType(), "更新文件失败", e);

                    IoHelper.DeleteDirectory(UpdateHelper.GetUpdateFileDecomPath());
                    IoHelper.DeleteFile(fileName);
                    //还原已被覆盖的原文件；有文件还原失败时保留备份
                    string backupPath = UpdateHelper.GetBackupFilePath();
                    bool isRestored = true;
                    if (IoHelper.IsExistDirectory(backupPath))
                    {
                        foreach (string backupFile in Directory.GetFiles(backupPath, "*", SearchOption.AllDirectories))
                        {
                            try
                            {
                                // Substring(backupPath.Length + 1) strips the backup folder and
                                // its separator, e.g. BackFileTemp\lib\a.dll becomes lib\a.dll.
                                // Files that the update added without an earlier copy are not in
                                // the backup, so they remain.
                                File.Copy(backupFile, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, backupFile.Substring(backupPath.Length + 1)), true);
                            }
                            catch (Exception ex)
                            {
                                isRestored = false;
                                LogHelper.ErrorLog(this.GetType(), "还原文件失败", ex);
                            }
                        }
                    }
                    // The backup folder is deleted only if every file was restored, so files whose
                    // restore failed still have their backup.
                    if (isRestored)
                    {
                        IoHelper.DeleteDirectory(backupPath);
                    }

                    Thread.Sleep(100);
                    OnFileUpdateCompleted(FileUpdateStatus.Faild, "文件更新失败！");
                }
            }
            else
            {
                FileUpdateStatus status = FileUpdateStatus.Faild;
                string msg = "未找到更新文件，更新失败！";
                OnFileUpdateCompleted(status, msg);
            }
        }

        /// <summary>
        /// 更新完成
        /// </summary>
        private void OnFileUpdateCompleted(FileUpdateStatus status, string argment = null)
        {
            if (FileUpdateCompleted != null)
            {
                FileUpdateCompletedEventArgs e = new FileUpdateCompletedEventArgs();
                e.FileUpdateStatus = status;
                e.Argment = argment;
                FileUpdateCompleted(this, e);
            }
        }
        /// <summary>
        /// 更新进度通知
        /// </summary>
        /// <param name="process"></param>
        /// <param name="argument"></param>
        private void OnFileUpdateProgressChanged(int process, object argument)
        {
            if (FileUpdateProgressChanged != null)
            {
                FileUpdateProgressChangedEventArgs e = new FileUpdateProgressChangedEventArgs();
                e.Process = process;
                e.Argument = argument;
                FileUpdateProgressChanged(this, e);
                // Each notification sleeps 10 ms, but only when a handler is attached.
                Thread.Sleep(10);
            }
        }

        public void CancelUpdate()
        {
            isCancelUpdate = true;
        }

        /// <summary>
        /// 拷贝文件
        /// </summary>
        /// <param name="path">源文件路径</param>
        /// <param name="copyPath">拷贝文件路径带文件名</param>
        public int CopyFile(string path, string copyPath, int count = 0, string hint = null)
        {
            // Returns the number of files copied from path and below. count is the running total
            // used only for progress numbers, so each recursive call receives count plus the files
            // already copied at this level.
            int fileCount = 0;
            // copyPath is created even when path turns out to be a skipped file or missing.
            if (!IoHelper.IsExistDirectory(copyPath))
            {
                IoHelper.CreateDirectory(copyPath);
            }

            if (IoHelper.IsExistsFile(path))
            {
                FileInfo fileInfo = new FileInfo(path);
                // copyPath must already end with a separator because the file name is appended
                // directly, e.g. base\ plus a.dll.
                string copyFileName = string.Format("{0}{1}", copyPath, fileInfo.Name);


                // Skips a file whose target equals BaseDirectory plus a name from
                // GetNotUpdateFileList, compared case-insensitively. Only targets at the top of
                // the base directory can match, because list entries are joined to BaseDirectory.
                if (!UpdateHelper.GetNotUpdateFileList().Exists(m => string.Format("{0}{1}", AppDomain.CurrentDomain.BaseDirectory, m).ToLower() == copyFileName.ToLower()))
                {
                    //覆盖前备份原文件，更新失败时还原
                    if (IoHelper.IsExistsFile(copyFileName))
                    {
                        // The backup keeps the path relative to BaseDirectory, so copyFileName
                        // must lie under BaseDirectory for this Substring to give that relative
                        // path.
                        string backupFileName = Path.Combine(UpdateHelper.GetBackupFilePath(), copyFileName.Substring(AppDomain.CurrentDomain.BaseDirectory.Length));
                        IoHelper.CreateDirectory(Path.GetDirectoryName(backupFileName));
                        File.Copy(copyFileName, backupFileName, true);
                    }
                    // Overwrites the target; an exception propagates to the StartUpdate catch,
                    // which restores from the backups made so far.
                    File.Copy(path, copyFileName, true);
                    fileCount = 1;

                    count += 1;
                    // The progress value is the running count, e.g. the third file copied reports
                    // 3.
                    OnFileUpdateProgressChanged(count, string.Format("{0}{1}", hint, fileInfo.Name));
                }
            }
            else if (IoHelper.IsExistDirectory(path))
            {
                DirectoryInfo dir = new DirectoryInfo(path);
                string copyDictoryPath = string.Empty;
                FileInfo[] files = dir.GetFiles();
                copyDictoryPath = copyPath;
                foreach (FileInfo file in files)
                {
                    // Files of the source directory go straight into copyPath; the source folder
                    // itself is not recreated under the destination.
                    fileCount += CopyFile(file.FullName, copyDictoryPath, count + fileCount, hint);
                }

                DirectoryInfo[] dires = dir.GetDirectories();
                foreach (DirectoryInfo d in dires)
                {
                    // A subfolder maps to copyPath plus its name plus a trailing backslash; a
                    // subfolder whose target is BaseDirectory plus Update is skipped along with
                    // all its contents.
                    copyDictoryPath = string.Format("{0}{1}", copyPath, d.Name);
                    if (!UpdateHelper.GetNotUpdateDirectory().Exists(m => string.Format("{0}{1}", AppDomain.CurrentDomain.BaseDirectory, m).ToLower() == copyDictoryPath.ToLower()))
                    {
                        fileCount += CopyFile(d.FullName, copyDictoryPath + @"\", count + fileCount, hint);
                    }
                }
            }

            return fileCount;
        }
    }
}
