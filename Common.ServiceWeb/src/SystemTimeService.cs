/*
 * Caches the server's time so repeated reads avoid network calls. After one successful fetch, the
 * server time is stored and a stopwatch is restarted, and later reads return the stored time plus
 * elapsed ticks. Until a fetch succeeds, each read asks the server again. On failure
 * UpdateSystemTime returns local DateTime.Now and leaves the stopwatch stopped, so the next read
 * retries. _swTime is both the lock object and the flag that a server time is cached.
 */
using Common.CommonLibrary.Utils;
using Common.Log;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Common.ServiceWeb
{
    /// <summary>
    /// 用于连续请求的时候避免频繁请求服务器获取时间，本服务为线程安全的
    /// </summary>
    public class SystemTimeService
    {
        private readonly AbstractServiceBase _serviceClient;
        /// <summary>
        /// Running only after a successful UpdateSystemTime. It also serves as the lock guarding
        /// _time and itself.
        /// </summary>
        private readonly Stopwatch _swTime = new Stopwatch();
        private DateTime _time;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="serviceClient"></param>
        public SystemTimeService(AbstractServiceBase serviceClient)
        {
            _serviceClient = serviceClient;
        }

        /// <summary>
        /// 同步获取系统时间，强制阻塞当前线程，尽量使用GetSystemDateTimeAsync
        /// </summary>
        /// <returns></returns>
        [Obsolete("使用GetSystemDateTimeAsync方法")]
        public DateTime GetSystemDateTime()
        {
            lock (_swTime)
            {
                if (_swTime.IsRunning)
                {
                    // For example, if _time is 10:00:00 and 2.5 s have elapsed, the read returns
                    // 10:00:02.5.
                    return _time.AddTicks(_swTime.Elapsed.Ticks);
                }
            }
            var taskSource = new TaskCompletionSource<DateTime>();
            // The async path runs on the thread pool and the caller blocks on Result, so the
            // awaits do not need the caller's context.
            Task.Run(async () =>
            {
                var result = await GetSystemDateTimeAsync().ConfigureAwait(false);
                taskSource.SetResult(result);
            });
            return taskSource.Task.Result;
        }

        /// <summary>
        /// 异步的方式获取时间
        /// </summary>
        /// <returns></returns>
        public ValueTask<DateTime> GetSystemDateTimeAsync()
        {
            lock (_swTime)
            {
                if (_swTime.IsRunning)
                {
                    return new ValueTask<DateTime>(_time.AddTicks(_swTime.Elapsed.Ticks));
                }
            }
            // The lock is released before fetching, so concurrent callers that find no cached time
            // may each start a fetch.
            return new ValueTask<DateTime>(UpdateSystemTime());
        }

        /// <summary>
        /// 更新系统时间
        /// </summary>
        public async Task<DateTime> UpdateSystemTime()
        {
            var serverTime = await GetServerTimeDataAsync();
            if (serverTime != null)
            {
                // Base time and stopwatch change together, so a reader never adds the old elapsed
                // time to the new base.
                lock (_swTime)
                {
                    _time = serverTime.Value;
                    _swTime.Restart();
                }
                return serverTime.Value;
            }
            return DateTime.Now;
        }

        private async Task<DateTime?> GetServerTimeDataAsync()
        {
            try
            {
                var sw = new Stopwatch();
                sw.Start();
                // The client returns an error object instead of throwing on request failures, so
                // an empty Result is treated as no server time.
                var result = await _serviceClient.Get<Model.JsonBase.JsonResponseResultBase<string>>("comms/serverCurrentTime");
                if (string.IsNullOrEmpty(result.Result))
                {
                    return null;
                }
                ComLogHelper.Debug("服务器时间:" + result.Result);
                // A non-numeric Result throws here and is caught below, which yields null.
                var time = DateTimeUtil.LongTimeStampToDateTime(long.Parse(result.Result));
                sw.Stop();
                // Adds the request's duration. For example, a call taking 120 ms moves the server
                // time forward by 120 ms.
                time = time.AddMilliseconds(sw.ElapsedMilliseconds);
                return time;
            }
            catch (Exception ex)
            {
                // After logging, null makes UpdateSystemTime fall back to local time.
                ComLogHelper.Error($"获取时间报错：{ex}");
            }
            return null;
        }
    }
}
