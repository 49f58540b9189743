/*
 * Downloads one HTTP resource into a local file with two background tasks that hand data over
 * through a queue. A Download task reads the response stream in chunks of up to 50 KB and queues
 * each chunk with its absolute file offset. A WriteFile task takes chunks off the queue, seeks to
 * their offset in a pre-sized file and writes them. An optional Progress task checks the shared
 * written-byte counter once a second and raises progress events. The tasks otherwise coordinate
 * only through plain boolean fields. The final status is decided after the writer ends, by
 * comparing the bytes written with the expected size.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using UpdateDepend.Models.Download;
using System.IO;
using System.Threading;
using System.Diagnostics;

namespace UpdateDepend.Common.Download
{
    public class HttpDownloadHelper : IDownloadHelper
    {
        private string fileName; //要保存的文件名
        private long fileSize;   //下载的文件大小
        /// <summary>
        /// Set by the Download continuation when the reader ended without a read failure; WriteFile
        /// leaves its loop only after seeing this with an empty queue.
        /// </summary>
        private bool isDownloadCompleted = false;
        /// <summary>
        /// Each item carries a copied chunk, its absolute file offset and its length; the queue is
        /// created inside StartDownload's task before the writer task is started.
        /// </summary>
        private ConcurrentQueue<DownloadParam> queueDownloadArg;
        /// <summary>
        /// Set by OnDownloadCompleted and never reset; the Progress loop ends once it is true.
        /// </summary>
        private bool isExit = false;
        /// <summary>
        /// Grows only after WriteFile has finished a write, so it counts bytes on disk rather than
        /// bytes received; Progress and the final size check both read it.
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
        /// <summary>
        /// Both flags start false; callers set them later to pause or cancel the running tasks,
        /// which poll them.
        /// </summary>
        public HttpDownloadHelper()
        {
            IsCancelDownload = false;
            IsPauseDownload = false;
        }

        private string url = string.Empty; //存储url地址


        /// <summary>
        /// Cleared by Download on a zero-length read or a read exception; its value when the reader
        /// returns decides whether the writer is told to drain the queue or to stop.
        /// </summary>
        private bool isSuccessDownload = true;
        /// <summary>
        /// Cleared by WriteFile when a seek or write throws; Download checks it before each chunk
        /// and stops reading.
        /// </summary>
        private bool isSuccessWriteFile = true;
        /// <summary>
        /// Loop condition of WriteFile; cleared when the reader failed, so the writer stops without
        /// draining the queue.
        /// </summary>
        private bool isWriteFile = true;
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="address">下载地址</param>
        /// <param name="fileName">保存文件的路径</param>
        /// <param name="fileSize">文件大小</param>
        public void StartDownload(string address, string fileName, long fileSize)
        {
            // Kept in fields because Download, WriteFile and Progress run as separate tasks and
            // read these values rather than parameters; none of the state flags is reset here, so
            // a second call on the same instance starts with the values left by the first.
            url = address;
            this.fileName = fileName;
            this.fileSize = fileSize;


            // All work runs off the caller's thread: StartDownload returns at once and the outcome
            // arrives only through the DownloadCompleted event.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // An empty address reports Fail with no file name and starts neither the reader
                // nor the writer.
                if (string.IsNullOrEmpty(url))
                {
                    OnDownloadCompleted(DownloadStatus.Fail);
                    return;
                }

                // Progress starts only if a handler is attached at this moment; handlers added
                // later receive no progress events.
                if (DownloadProgress != null)
                {
                    Task.Factory.StartNew(Progress);
                }

                queueDownloadArg = new ConcurrentQueue<DownloadParam>();
                // One range covering the whole file, starting at offset 0 with the expected
                // length, so the reader tracks absolute positions from zero.
                DownloadParam param = new DownloadParam()
                       {
                           Offset = 0,
                           Length = fileSize
                       };


                // The continuation runs after Download returns for any reason, including
                // cancellation, a writer failure or an exception from the request. If
                // isSuccessDownload is still true, the writer is allowed to drain the queue and
                // finish. Otherwise the writer's loop ends at once.
                Task.Factory.StartNew(Download, param).ContinueWith(task =>
                {
                    if (isSuccessDownload)
                    {
                        //下载完成，等待写文件任务结束。
                        isDownloadCompleted = true;
                    }
                    else
                    {
                        //大文件下载出现问题。
                        isWriteFile = false;
                    }

                });

                // After the writer ends, cancellation wins. Otherwise the result is Success only
                // if the bytes written equal fileSize. For example, a 120000-byte file read in
                // chunks of 51200, 51200 and 17600 bytes must have all three written. A failed
                // reader or writer leaves downloadSize short, which reports Fail with the file
                // name.
                Task.Factory.StartNew(WriteFile).ContinueWith(task =>
                {
                    if (!IsCancelDownload)
                    {
                        //校验一下文件大小
                        if (downloadSize != fileSize)
                        {
                            OnDownloadCompleted(DownloadStatus.Fail, fileName);
                        }
                        else
                        {
                            OnDownloadCompleted(DownloadStatus.Success, fileName);
                        }
                    }
                    else
                    {
                        OnDownloadCompleted(DownloadStatus.CancelDownload);
                    }
                });
            });

        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="obj"></param>
        private void Download(object obj)
        {
            // An argument that is not a DownloadParam ends the reader at once; the continuation
            // then treats the download as complete.
            DownloadParam downParam = obj as DownloadParam;
            if (downParam == null)
            {
                return;
            }

            // Reads request at most 51200 bytes; for a smaller file the limit shrinks, e.g. a
            // 3000-byte file asks for at most 3000 bytes per read.
            long blockSize = 1024 * 50;
            byte[] buff;
            long offset = downParam.Offset;
            long length = downParam.Length;
            long currSize = 0;

            // With a zero expected length blockSize becomes 0 and the read loop never runs. The
            // file is created empty and reported as Success, since 0 equals fileSize.
            if (length < blockSize)
            {
                blockSize = length;
            }

            // The request is sent synchronously and a GetResponse failure is not caught here. The
            // task faults, its continuation still sees isSuccessDownload true, and the writer
            // finds an empty queue, so the size check reports Fail unless fileSize is 0.
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
            // A fixed browser-style User-Agent header is sent with the request.
            httpRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; Win64; x64; rv:67.0) Gecko/20100101 Firefox/67.0";

            using WebResponse response = httpRequest.GetResponse();
            using Stream netStream = response.GetResponseStream();

            int readSize = 0;
            // blockSize doubles as the loop guard and becomes 0 once currSize reaches length.
            while (blockSize > 0)
            {
                // Cancellation, a writer failure or an earlier reader failure each end the reader;
                // because these checks run before every chunk, at most one more chunk is read
                // after a flag changes.
                if (IsCancelDownload)
                {
                    return;
                }

                if (!isSuccessWriteFile)
                {
                    return;
                }

                if (!isSuccessDownload)
                {
                    return;
                }

                // While paused, the reader checks again every 50 ms without reading and keeps the
                // response stream open.
                if (IsPauseDownload)
                {
                    Thread.Sleep(50);
                }
                else
                {
                    try
                    {
                        // The read fills a fresh buffer, which is then trimmed into a new array of
                        // exactly readSize bytes, so each queued chunk owns its data.
                        buff = new byte[blockSize];
                        readSize = netStream.Read(buff, 0, (int)blockSize);
                        // A zero return means the stream ended before length bytes arrived; this
                        // is treated as a failed download.
                        if (readSize <= 0)
                        {
                            isSuccessDownload = false;
                            break;
                        }
                        byte[] data = new byte[readSize];
                        Array.Copy(buff, 0, data, 0, readSize);

                        // Offset is the chunk's absolute position in the file, which lets the
                        // writer place each chunk by seeking.
                        queueDownloadArg.Enqueue(new DownloadParam()
                                                 {
                                                     Data = data,
                                                     Offset = offset,
                                                     Length = readSize
                                                 });

                        Thread.Sleep(1);
                    }
                    catch (Exception ex)
                    {
                        isSuccessDownload = false;
                        break;
                    }
                   
                    // Worked example for length 120000: after reads of 51200 and 51200, currSize
                    // is 102400 and the next request is min(51200, 17600) = 17600. Once currSize
                    // equals length, blockSize becomes 0.
                    currSize += readSize;
                    offset += readSize;
                    if (length > currSize)
                    {
                        blockSize = (length - currSize) > blockSize ? blockSize : (length - currSize);
                    }
                    else
                    {
                        blockSize = 0;
                    }
                }

            }
        }

        private void WriteFile()
        {
            // FileMode.Create truncates any existing file and SetLength presizes it to fileSize.
            // The file therefore has its full length while chunks are still missing, which is why
            // the final check uses downloadSize rather than the file length.
            FileStream writerFileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            writerFileStream.SetLength(fileSize);
            DownloadParam downParam = null;
            // Ends when isWriteFile is cleared, when a write fails, or when the queue is empty
            // after the reader has finished.
            while (isWriteFile)
            {
                // Prints the current queue length to the console on every pass, including each 10
                // ms idle wait.
                Console.WriteLine(queueDownloadArg.Count);
                
                if (queueDownloadArg == null)
                {
                    Thread.Sleep(10);
                }
                else if (!queueDownloadArg.TryDequeue(out downParam))
                {
                    // Completion is accepted only when the queue is empty, so every chunk queued
                    // before the reader finished is written first.
                    if (isDownloadCompleted)
                    {
                        break;
                    }

                    Thread.Sleep(10);
                }
                else
                {
                    //文件写失败
                    try
                    {
                        // Chunks are placed by their own offset rather than appended; downloadSize
                        // grows by the chunk length only after the write returns.
                        writerFileStream.Seek(downParam.Offset, SeekOrigin.Begin);
                        writerFileStream.Write(downParam.Data, 0, downParam.Data.Length);
                        downloadSize += downParam.Length;
                    }
                    catch (Exception ec)
                    {
                        // Tells the reader to stop; downloadSize stays below fileSize, so the
                        // completion handler reports Fail.
                        isSuccessWriteFile = false;
                        break;
                    }
                    Thread.Sleep(1);
                }
            }

            // Flush and Close run however the loop ended, before the continuation decides the
            // status.
            writerFileStream.Flush();
            writerFileStream.Close();
        }

        /// <summary>
        /// Samples downloadSize about once a second and raises DownloadProgress with size, speed,
        /// percentage and time estimates; the byte growth between two samples serves as the
        /// per-second speed.
        /// </summary>
        private void Progress()
        {
            DownloadProgressEventArgs e = new DownloadProgressEventArgs();
            e.FileSize = fileSize;
            e.FileSizeStr = HttpHelper.GetByteSizeStr(fileSize);
            long totalSize = 0; //总下载量
            long currentSize = 0;  //当前时间下载量
            long cacheTimeTotalSize = 0;

            // Elapsed time counts from when Progress starts and includes time spent paused.
            var costingTime = new Stopwatch();
            costingTime.Start();


            while (true)
            {
                // Stops on cancellation or once any status has been reported through
                // OnDownloadCompleted.
                if (IsCancelDownload || isExit)
                {
                    break;
                }

                // While paused, no events are raised and the loop checks again every 50 ms.
                if (IsPauseDownload)
                {
                    Thread.Sleep(50);
                }
                else
                {
                    // downloadSize is read once into a local, so every field of this event is
                    // computed from the same value.
                    cacheTimeTotalSize = downloadSize;
                    e.DownloadSize = cacheTimeTotalSize;
                    e.DownloadSizeStr = HttpHelper.GetByteSizeStr(cacheTimeTotalSize);
                    // Speed is the growth since the previous sample, e.g. readings of 204800 then
                    // 409600 give 204800 bytes per second.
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
                        // Once everything is written, the event reports 100 percent and no
                        // remaining time, and the loop ends after sending it.
                        e.DownloadPercent = 100;
                        e.RemainTime = 0;
                        e.TotalTime = e.DownloadTime;
                    }
                    else
                    {
                        // Truncated integer percentage, e.g. 409600 of 1000000 bytes gives 40.
                        // fileSize is positive in this branch, because remainderSize is, so the
                        // division cannot be by zero.
                        e.DownloadPercent = (int)(cacheTimeTotalSize * 100 / fileSize);

                        //下载中速度为0时
                        if (currentSize == 0)
                        {
                            // With no bytes written in the last second, speed cannot give an
                            // estimate. This fixed constant is reported as the remaining seconds
                            // and is added to the elapsed seconds for the total.
                            const long downloadTime = 8640000;

                            e.RemainTime = downloadTime;
                            e.TotalTime = downloadTime + e.DownloadTime;
                        }
                        else
                        {
                            // Remaining seconds are remaining bytes divided by the bytes of the
                            // last sample, using integer division, e.g. 590400 left at 204800 per
                            // second gives 2.
                            long remainTime = remainderSize / currentSize;

                            e.RemainTime = remainTime;
                            e.TotalTime = remainTime + e.DownloadTime;
                        }
                    }


                    e.RemainTimeStr = HttpHelper.GetTimeStr(TimeSpan.FromSeconds(e.RemainTime));
                    e.TotalTimeStr = HttpHelper.GetTimeStr(TimeSpan.FromSeconds(e.TotalTime));

                    // The handler runs on the Progress task's thread, not on the thread that
                    // called StartDownload.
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
        }

        /// <summary>
        /// 下载完成回调函数
        /// </summary>
        private void OnDownloadCompleted(DownloadStatus status, string hint = null)
        {
            // isExit is set before any handler runs, and even when none is attached, so the
            // Progress loop stops either way.
            isExit = true;
            if (DownloadCompleted != null)
            {
                DownloadCompletedEventArgs e = new DownloadCompletedEventArgs();
                e.Status = status;
                e.Hint = hint;
                DownloadCompleted(this, e);
            }
        }
    }
}
