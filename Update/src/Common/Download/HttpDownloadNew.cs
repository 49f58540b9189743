/*
 * Downloads one HTTP resource sequentially into a file under the application's Update folder, on a
 * single background task. It sends the request asynchronously and waits until the response or an
 * error has arrived. It then reads chunks of up to 50 KB and appends each one directly to the
 * file. The output file is created only when the first bytes arrive, and its full path then
 * replaces fileName so that the completion event can report it. An optional Progress task samples
 * the shared downloadSize once a second until OnDownloadCompleted sets isExit. Each exit from
 * Download ends by reporting a status through OnDownloadCompleted.
 */
using System;
using System.Threading;
using UpdateDepend.Models.Download;
using System.Net;
using System.Timers;
using System.IO;
using System.Diagnostics;

namespace UpdateDepend.Common.Download
{
    public class HttpDownloadNew : IDownloadHelper
    {
        private string url; //存储url地址
        private string fileName; //要保存的文件名
        private long fileSize;   //下载的文件大小
        /// <summary>
        /// Set by OnDownloadCompleted and never reset; the Progress loop ends once it is true.
        /// </summary>
        private bool isExit = false;
        /// <summary>
        /// Bytes written to the file so far; updated only by Download after each write, and read by
        /// Progress and by the final size check.
        /// </summary>
        private long downloadSize;   //已下载的大小

        /// <summary>
        /// 是否取消下载
        /// </summary>
        public bool IsCancelDownload { get; set; }

        /// <summary>
        /// 是否暂停下载
        /// </summary>
        public bool IsPauseDownload { get; set; }

        /// <summary>
        /// 下载完成委托
        /// </summary>
        public event DownloadCompletedHandel DownloadCompleted;

        /// <summary>
        /// 下载进度
        /// </summary>
        public event DownloadProgressHandel DownloadProgress;
        public HttpDownloadNew()
        {
            IsCancelDownload = false;
            IsPauseDownload = false;
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="address">下载地址</param>
        /// <param name="fileName">保存文件的路径</param>
        /// <param name="fileSize">文件大小</param>
        public void StartDownload(string address, string fileName, long fileSize)
        {
            // Kept in fields for the background task; fileName is later replaced by the full path
            // under the Update folder.
            url = address;
            this.fileName = fileName;
            this.fileSize = fileSize;

            //启用线程下载文件
            System.Threading.Tasks.Task.Factory.StartNew(Download);
        }

        /// <summary>
        /// 下载
        /// </summary>
        private void Download()
        {
            // At most 51200 bytes per read, shrunk for smaller files. A zero fileSize skips the
            // read loop once the response arrives, creates no file and reports Success, because 0
            // equals fileSize.
            long blockSize = 1024 * 50;
            byte[] buff;
            long offset = 0;
            long length = fileSize;

            if (length < blockSize)
            {
                blockSize = length;
            }

            // Progress starts only if a handler is attached now. It starts before the response
            // arrives, so early events report zero bytes and the fixed remaining-time constant.
            if (DownloadProgress != null)
            {
                System.Threading.Tasks.Task.Factory.StartNew(Progress);
            }

            // Declared outside the try so the finally block can release whichever of them were
            // created.
            FileStream downloadFileStream = null;
            Stream netStream = null;
            HttpWebRequest request = null;
            WebResponse response = null;
            
            try
            {

                // The connection limit is a process-wide setting, so raising it here also affects
                // every later request in the process.
                System.GC.Collect();
                ServicePointManager.DefaultConnectionLimit = 512;
                request = (HttpWebRequest)WebRequest.Create(url);
                request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; Win64; x64; rv:67.0) Gecko/20100101 Firefox/67.0";
                request.Timeout = 60000;//最大超时时间：1分钟
                request.ReadWriteTimeout = 300000;//读数据最大超时时间：5分钟
                bool isResponse = false;
                bool isError = false;
                // The callback only sets fields: isError marks a failed EndGetResponse, and
                // isResponse is set after both success and failure. Since isError is set first and
                // the loop checks it first, the loop can tell a failure from a response.
                request.BeginGetResponse(ar =>
                {
                    try
                    {
                        response = request.EndGetResponse(ar);
                    }
                    catch (Exception e)
                    {
                        LogHelper.ErrorLog(this.GetType(), "获取response出错:", e);
                        isError = true;
                    }
                    isResponse = true;
                }, null);

                int responseNum = 0;
                // Checks every 50 ms. While paused it keeps waiting even if the response has
                // already arrived, because isResponse is checked only when not paused.
                while (true)
                {
                    if (IsCancelDownload)
                    {
                        //中止请求，之后到达的响应不再留下未关闭的连接
                        request.Abort();
                        OnDownloadCompleted(DownloadStatus.CancelDownload);
                        return;
                    }

                    // A failed GetResponse ends as Fail with no hint; the exception appears only
                    // in the event log.
                    if (isError)
                    {
                        OnDownloadCompleted(DownloadStatus.Fail);
                        return;
                    }

                    if (IsPauseDownload)
                    {
                        Thread.Sleep(50);
                    }
                    else
                    {
                        if (isResponse)
                        {
                            break;
                        }
                        else
                        {
                            Thread.Sleep(50);
                        }
                    }

                    responseNum++;
                }

                // response was assigned on the callback's thread and is read here only after
                // isResponse was seen as true.
                netStream = response.GetResponseStream();

                int readSize = 0;
                // Reads until the expected length is reached. Cancelling returns through the
                // finally block, which closes the partial file and leaves it on disk.
                while (blockSize > 0)
                {
                    if (IsCancelDownload)
                    {
                        OnDownloadCompleted(DownloadStatus.CancelDownload);
                        return;
                    }

                    // Pausing keeps the response open and checks again every 500 ms.
                    if (IsPauseDownload)
                    {
                        Thread.Sleep(500);
                    }
                    else
                    {
                        try
                        {
                            buff = new byte[blockSize];
                            readSize = netStream.Read(buff, 0, (int)blockSize);

                            // A zero return before fileSize bytes have arrived means the stream
                            // ended early; this reports Fail without a hint.
                            if (readSize <= 0)
                            {
                                OnDownloadCompleted(DownloadStatus.Fail);
                                return;
                            }
                            byte[] data = new byte[readSize];
                            Array.Copy(buff, 0, data, 0, readSize);

                            // The target file is created on the first non-empty chunk, so a
                            // request that fails before any data arrives leaves no file.
                            // FileMode.Create truncates an existing file of that name, and
                            // FileShare.None locks it while writing.
                            if (downloadFileStream == null)
                            {
                                try
                                {
                                    // fileName becomes the full path inside the base directory's
                                    // Update folder, which is created if missing; this full path
                                    // is what OnDownloadCompleted reports.
                                    fileName =  UpdateHelper.GetUpdateFullFileName(AppDomain.CurrentDomain.BaseDirectory, fileName);
                                    downloadFileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
                                }
                                catch (Exception e)
                                {
                                    // CreateFail carries the exception text as its hint; the
                                    // return skips the size check at the end.
                                    OnDownloadCompleted(DownloadStatus.CreateFail, e.ToString());
                                    LogHelper.ErrorLog(GetType(), "创建文件失败：", e);
                                    return;
                                }
                            }
                            // Chunks are appended in arrival order, so the file position always
                            // equals downloadSize.
                            downloadFileStream.Write(data, 0, readSize);

                            Thread.Sleep(1);
                        }
                        catch (Exception e1)
                        {
                            // Read and write failures inside the chunk loop are logged with the
                            // URL and reported as Fail, with the exception text as the hint.
                            LogHelper.ErrorLog(GetType(), "#文件下载发生异常197# url=" + url, e1);
                            OnDownloadCompleted(DownloadStatus.Fail, e1.ToString());
                            return;
                        }

                        // Worked example for fileSize 120000: reads of 51200 and 51200, then a
                        // request for 17600; when downloadSize reaches 120000, blockSize becomes 0
                        // and the loop ends.
                        downloadSize += readSize;
                        offset += readSize;
                        if (length > downloadSize)
                        {
                            blockSize = (length - downloadSize) > blockSize ? blockSize : (length - downloadSize);
                        }
                        else
                        {
                            blockSize = 0;
                        }
                    }

                }
                //在此写出缓存，写入失败（如磁盘已满）报下载失败
                if (downloadFileStream != null)
                {
                    downloadFileStream.Flush();
                }
            }
            catch (Exception e)
            {
                // Catches failures outside the chunk loop, such as GetResponseStream or the final
                // Flush, logging both byte counts and reporting Fail.
                LogHelper.ErrorLog(GetType(), "#文件下载发生异常214# url=" + url + " ,downloadSize=" + downloadSize.ToString() + ",fileSize=" + fileSize.ToString(), e);
                OnDownloadCompleted(DownloadStatus.Fail, e.ToString());
                return;
            }
            finally
            {
                // Cleanup exceptions are swallowed so that, on the normal path, the size check
                // below still runs.
                try
                {
                    if (downloadFileStream != null)
                    {
                        downloadFileStream.Dispose();
                        downloadFileStream = null;
                    }
                    if (netStream != null)
                    {
                        netStream.Dispose();
                        netStream = null;
                    }
                    if (response != null)
                    {
                        response.Close();
                    }
                    if (request != null)
                    {
                        request = null;
                    }
                }
                catch (Exception ex)
                {
                    System.GC.Collect();
                }
            }


            //校验一下文件大小
            if (downloadSize != fileSize)
            {
                // Reached only when the read loop ended normally; Success requires the written
                // byte count to equal fileSize exactly.
                OnDownloadCompleted(DownloadStatus.Fail);
            }
            else
            {
                OnDownloadCompleted(DownloadStatus.Success);
            }
        }

        /// <summary>
        /// Uses the same sampling as the queued download helper but has no pause check, so events
        /// keep arriving once a second while paused, with zero speed and the fixed remaining-time
        /// constant.
        /// </summary>
        private void Progress()
        {
            DownloadProgressEventArgs e = new DownloadProgressEventArgs();
            e.FileSize = fileSize;
            e.FileSizeStr = HttpHelper.GetByteSizeStr(fileSize);
            long totalSize = 0; //总下载量
            long currentSize = 0;  //当前时间下载量
            long cacheTimeTotalSize = 0;

            var costingTime = new Stopwatch();
            // Elapsed time starts from zero when Progress begins, before the response has arrived.
            costingTime.Restart();


            while (true)
            {
                if (IsCancelDownload || isExit)
                {
                    break;
                }

                // downloadSize is read once so that all fields of this event agree.
                cacheTimeTotalSize = downloadSize;
                e.DownloadSize = cacheTimeTotalSize;
                e.DownloadSizeStr = HttpHelper.GetByteSizeStr(cacheTimeTotalSize);
                // Byte growth since the previous sample, used as bytes per second.
                currentSize = cacheTimeTotalSize - totalSize;
                totalSize = cacheTimeTotalSize;
                e.DownloadSpeed = string.Format("{0}/s", HttpHelper.GetByteSizeStr(currentSize));
                TimeSpan costTimeSpan = costingTime.Elapsed;
                e.DownloadTime = Convert.ToInt64(costTimeSpan.TotalSeconds);
                e.DownloadTimeStr = HttpHelper.GetTimeStr(costTimeSpan);

                long remainderSize = fileSize - cacheTimeTotalSize;

                //计算剩余时间
                if (remainderSize <= 0)
                {
                    e.DownloadPercent = 100;
                    e.RemainTime = 0;
                    e.TotalTime = e.DownloadTime;
                }
                else
                {
                    // Truncated integer percentage; fileSize is positive here because
                    // remainderSize is.
                    e.DownloadPercent = (int)(cacheTimeTotalSize * 100 / fileSize);

                    //下载中速度为0时
                    if (currentSize == 0)
                    {
                        // With no bytes written in the last second, this fixed constant is
                        // reported as the remaining seconds and is added to the elapsed seconds
                        // for the total.
                        const long downloadTime = 8640000;

                        e.RemainTime = downloadTime;
                        e.TotalTime = downloadTime + e.DownloadTime;
                    }
                    else
                    {
                        // Integer division, e.g. 300000 bytes left at 100000 per second gives 3.
                        long remainTime = remainderSize / currentSize;

                        e.RemainTime = remainTime;
                        e.TotalTime = remainTime + e.DownloadTime;
                    }
                }


                e.RemainTimeStr = HttpHelper.GetTimeStr(TimeSpan.FromSeconds(e.RemainTime));
                e.TotalTimeStr = HttpHelper.GetTimeStr(TimeSpan.FromSeconds(e.TotalTime));

                // The handler runs on the Progress task's thread.
                if (DownloadProgress != null)
                {
                    DownloadProgress(this, e);
                }

                if (remainderSize <= 0)
                {
                    break;
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// 下载完成回调函数
        /// </summary>
        private void OnDownloadCompleted(DownloadStatus status, string hint = null)
        {
            // isExit is set even when no handler is attached, which ends the Progress loop.
            isExit = true;
            if (DownloadCompleted != null)
            {
                DownloadCompletedEventArgs e = new DownloadCompletedEventArgs();
                e.Status = status;
                e.Hint = hint;
                // FileName holds the full path only after the output file has been created;
                // earlier failures report the name that was passed to StartDownload.
                e.FileName = this.fileName;
                DownloadCompleted(this, e);
            }
        }
    }
}
