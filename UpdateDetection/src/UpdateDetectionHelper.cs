/*
 * Checks a host application for updates and reports the outcome through events.
 * GetDependProVersionCode starts a task that builds the update-info URL from UpdateConfig, fetches
 * and deserializes the server JSON, and maps its status to an UpdateStatus. Optional updates that
 * the settings mark as reminded end with a ReminUpdate event; other updates open WinUpdate on the
 * UI dispatcher. StartUpdateExe later launches Update.exe elevated, with encoded download
 * arguments. The most recently constructed helper is kept in a static field, and ShowLog forwards
 * diagnostics to the UpdateDetectionHint event.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using UpdateDetection.Common;
using UpdateDetection.Enum;
using UpdateDetection.Model;
using UpdateDetection.View;

namespace UpdateDetection
{
    /// <summary>
    /// 升级检测帮助类  库版本
    /// </summary>
    public class UpdateDetectionHelper
    {
        /// <summary>
        /// 更新完成事件
        /// </summary>
        public event UpdateDetectionCompletedHandel UpdateDetectionCompleted;
        /// <summary>
        /// 更新提示消息事件
        /// </summary>
        public event UpdateDetectionHintHandel UpdateDetectionHint;

        #region 单例
        private static UpdateDetectionHelper instance;

        /// <summary>
        /// 插件升级帮助类实例 库版本
        /// </summary>
        internal static UpdateDetectionHelper Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Each construction overwrites the shared reference, so Instance, used for logging
        /// throughout, points to the newest helper, and it is null before any helper exists.
        /// </summary>
        public UpdateDetectionHelper()
        {
            instance = this;
        }
        #endregion

        #region 对外
        #region 成员
        /// <summary>
        /// 登录后检测
        /// </summary>
        private bool isLogin = true;
        /// <summary>
        /// 升级页面
        /// </summary>
        private WinUpdate updateWindow;
        #endregion

        /// <summary>
        /// 后台检测更新
        /// </summary>
        public void GetDependProVersionCode()
        {
            // The task normally runs on a thread-pool thread, so event handlers raised during the
            // check run off the UI thread; only window work is queued to the dispatcher.
            Task.Factory.StartNew(() =>
            {
                this.CheckUpdate();
            });
        }

        private string dependVersionCode = string.Empty;

        /// <summary>
        /// 检测更新
        /// </summary>
        private void CheckUpdate()
        {
            JsonUpdateStatusInfo result = null;
            // GetUpdateUrl returns false on an exception, a null result or a RedisError status,
            // and all three are reported as a GetUpdateError status chosen by isLogin.
            if (GetUpdateUrl(ref result))
            {
                CheckUpdate(result);
            }
            else
            {
                //获取更新信息失败也通知宿主，登录后检测时继续运行
                this.OnUpdateDetectionCompleted(this.isLogin ? UpdateDetection.Enum.UpdateStatus.GetUpdateErrorLogin : UpdateDetection.Enum.UpdateStatus.GetUpdateErrorUnLogin);
            }
        }

        /// <summary>
        /// 更新完成
        /// </summary>
        /// <param name="status">更新状态</param>
        /// <param name="message">附加消息</param>
        internal void OnUpdateDetectionCompleted(UpdateDetection.Enum.UpdateStatus status, string message = null)
        {
            // With isLogin true the host acts on the event args alone; otherwise the outcome is
            // shown in the update window and then reported.
            if (this.isLogin)
            {
                if (UpdateDetectionCompleted != null)
                {
                    UpdateArgs args = new UpdateArgs();
                    args.Status = status;
                    args.ErrorMessage = message ?? string.Empty;
                    args.IsRun = false;
                    args.IsExit = false;
                    // IsRun tells the host whether to go on. It becomes true only for NoRefresh,
                    // ReminUpdate, GetUpdateErrorLogin and CancelUpdateLogin, and CancelUpdateExit
                    // sets IsExit. Every other listed status keeps IsRun false, and all of them
                    // except StartUpdateError also get a StatusMessage.
                    switch (status)
                    {
                        case UpdateStatus.NoRefresh:
                            args.IsRun = true;
                            break;
                        case UpdateStatus.ReminUpdate:
                            args.IsRun = true;
                            break;
                        case UpdateStatus.GetTokenError:
                            args.IsRun = false;
                            args.StatusMessage = "服务器连接异常！";
                            break;
                        case UpdateStatus.GetDependVersionError:
                            args.IsRun = false;
                            args.StatusMessage = "服务器连接异常！";
                            break;
                        case UpdateStatus.GetVersionError:
                            args.IsRun = false;
                            args.StatusMessage = "服务器连接异常！";
                            break;
                        case UpdateStatus.GetUpdateErrorLogin:
                            args.IsRun = true;
                            break;
                        case UpdateStatus.GetUpdateErrorUnLogin:
                            args.IsRun = false;
                            args.StatusMessage = "服务器连接异常！";
                            break;
                        case UpdateStatus.CancelUpdateLogin:
                            args.IsRun = true;
                            break;
                        case UpdateStatus.CancelUpdateExit:
                            args.IsRun = false;
                            args.IsExit = true;
                            break;
                        case UpdateStatus.VersionUnExist:
                            args.IsRun = false;
                            args.StatusMessage = "服务器连接异常！";
                            break;
                        case UpdateStatus.VersionHigh:
                            args.IsRun = false;
                            // For VersionHigh, message holds the newest version code passed by
                            // CheckUpdate(JsonUpdateStatusInfo); it is empty when the server sent
                            // no Result.
                            args.StatusMessage = "当前版本不可用，请卸载后安装：" + CommonHelper.GetShowVersion(message);
                            break;
                        case UpdateStatus.DependVersionError:
                            args.IsRun = false;
                            args.StatusMessage = "服务器连接异常！";
                            break;
                        case UpdateStatus.StartUpdateError:
                            args.IsRun = false;
                            break;
                    }
                    UpdateDetectionCompleted(this, args);
                }
            }
            else
            {
                this.ShowCompletedOnWindow(status, message);
            }
        }

        /// <summary>
        /// 未登录检测时在升级页面显示结果；用到升级窗口，单独成方法，登录后检测不加载界面
        /// </summary>
        private void ShowCompletedOnWindow(UpdateDetection.Enum.UpdateStatus status, string message)
        {
            UpdateArgs args = new UpdateArgs();
            args.Status = status;
            // Here IsRun starts true for every status and only CancelUpdateExit changes a flag,
            // since the window has already shown any error text.
            args.IsRun = true;
            args.IsExit = false;
            args.ErrorMessage = message ?? string.Empty;

            switch (status)
            {
                case UpdateStatus.NoRefresh:
                    this.updateWindow.ShowNoRefresh();
                    break;
                case UpdateStatus.GetTokenError:
                    this.updateWindow.ShowMessage("服务器连接异常！", "错误");
                    break;
                case UpdateStatus.GetDependVersionError:
                    this.updateWindow.ShowMessage("服务器连接异常！", "错误");
                    break;
                case UpdateStatus.GetVersionError:
                    this.updateWindow.ShowMessage("服务器连接异常！", "错误");
                    break;
                case UpdateStatus.GetUpdateErrorLogin:
                    this.updateWindow.ShowNoRefresh();
                    break;
                case UpdateStatus.GetUpdateErrorUnLogin:
                    this.updateWindow.ShowMessage("服务器连接异常！", "错误");
                    break;
                case UpdateStatus.CancelUpdateExit:
                    args.IsExit = true;
                    break;
                case UpdateStatus.VersionHigh:
                    this.updateWindow.ShowMessage("当前版本不可用，请卸载后安装：" + CommonHelper.GetShowVersion(message), "错误");
                    break;
                case UpdateStatus.VersionUnExist:
                    this.updateWindow.ShowMessage("服务器连接异常！", "错误");
                    break;
                case UpdateStatus.DependVersionError:
                    this.updateWindow.ShowMessage("服务器连接异常！", "错误");
                    break;
                case UpdateStatus.StartUpdateError:
                    break;
            }
            if (UpdateDetectionCompleted != null)
            {
                UpdateDetectionCompleted(this, args);
            }
        }
        #endregion 对外

        #region 辅助
        /// <summary>
        /// 获取Token
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="token">token</param>
        /// <returns>成功与否</returns>
        private bool GetToken(string url, ref string token)
        {
            try
            {
                System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
                hashtable["client_id"] = "<client-id>";
                hashtable["client_secret"] = "<client-secret>";
                hashtable["grant_type"] = "password";
                string action = @"oauth/token.htm";
                string getString;

                string getResult = WebRequestHelper.QueryStrGetWebService(url, action, out getString, hashtable, false, false);
                // The deserialized token is returned through the ref parameter, and a missing or
                // empty token counts as failure, the same as an exception.
                Instance.ShowLog(this.GetType(), "返回token：\r\n" + (string.IsNullOrEmpty(getResult) ? getResult : "******"));

                JsonAccessTokenInfo tokenInfo = SerializeHelper.JsonDeserialize<JsonAccessTokenInfo>(getResult);
                token = tokenInfo.TokenValue;

                return !string.IsNullOrEmpty(token);
            }
            catch (Exception ex)
            {
                Instance.ShowLog(this.GetType(), "获取token错误：" + ex);
                return false;
            }
        }

        /// <summary>
        /// 获取依赖版本
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="token">token</param>
        /// <param name="version">依赖版本</param>
        /// <returns>成功与否</returns>
        private bool GetDependVersion(string url, string token, ref string version)
        {
            try
            {
                System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
                hashtable["version"] = string.Empty;
                hashtable["access_token"] = token;
                string action = @"third/version/getCurrentVersion.htm";
                string getString;
                string result = WebRequestHelper.QueryStrGetWebService(url, action, out getString, hashtable, false, true);
                Instance.ShowLog(this.GetType(), "返回依赖版本信息：\r\n" + result);
                JsonVersionInfo dependVersion = SerializeHelper.JsonDeserialize<JsonVersionInfo>(result);
                version = dependVersion.Version;
                // Success needs both a server status of 1 and a non-empty version string.
                return dependVersion.Status == 1 && !string.IsNullOrEmpty(version);
            }
            catch (Exception ex)
            {
                string err = "获取依赖版本号错误：" + ex;
                Instance.ShowLog(this.GetType(), err);
                return false;
            }
        }

        /// <summary>
        /// 检测更新
        /// </summary>
        /// <param name="statusInfo">服务端更新信息</param>
        /// <returns>成功与否</returns>
        private bool GetUpdateUrl(ref JsonUpdateStatusInfo statusInfo)
        {
            try
            {
                UpdateConfigInfo configInfo = UpdateConfig.Instance.Config;
                // Address, product code, current version code and release flag from the INI file
                // are combined by UrlHelper, and the query is a plain HTTP GET.
                string url = UrlHelper.GetUpdateInfoUrl(configInfo.Address, configInfo.ProductCode, configInfo.ProVersionCode, configInfo.Release);
                Instance.ShowLog(this.GetType(), url);
                string result = WebRequestHelper.HttpGet(url);
                Instance.ShowLog(this.GetType(), "返回云平台信息：\r\n" + result);

                statusInfo = SerializeHelper.JsonDeserialize<JsonUpdateStatusInfo>(result);

                // A RedisError status counts as failure here, so the caller reports a fetch error
                // instead of dispatching on that status.
                return statusInfo != null && statusInfo.Status != JsonUpdateStatus.RedisError;
            }
            catch (Exception ex)
            {
                string errStr = string.Format("获取云中心更新信息失败：{0}", ex);
                Instance.ShowLog(this.GetType(), errStr);
                return false;
            }
        }

        /// <summary>
        /// 检测更新
        /// </summary>
        /// <param name="result">服务端更新信息</param>
        /// <returns>成功与否</returns>
        private bool CheckUpdate(JsonUpdateStatusInfo result)
        {
            bool parseResult = false;

            try
            {
                // Each status that raises a completion event returns true. RedisError and unlisted
                // statuses return false and raise no event.
                switch (result.Status)
                {
                    case JsonUpdateStatus.NoRefresh:
                        this.OnUpdateDetectionCompleted(UpdateDetection.Enum.UpdateStatus.NoRefresh, null);
                        parseResult = true;
                        break;
                    case JsonUpdateStatus.Error:
                        this.OnUpdateDetectionCompleted(UpdateDetection.Enum.UpdateStatus.GetVersionError, null);
                        parseResult = true;
                        break;
                    case JsonUpdateStatus.RedisError:
                        parseResult = false;
                        break;
                    case JsonUpdateStatus.Success:
                        // Success passes the details to the JsonUpdateResult overload, which
                        // reports ReminUpdate or opens the update window.
                        CheckUpdate(result.Result);
                        parseResult = true;
                        break;
                    case JsonUpdateStatus.VersionUnExists:
                        this.OnUpdateDetectionCompleted(UpdateDetection.Enum.UpdateStatus.VersionUnExist, null);
                        parseResult = true;
                        break;
                    case JsonUpdateStatus.VersionHigh:
                        string newestVersion = string.Empty;
                        // Result may be absent for this status, and then the event gets an empty
                        // version string.
                        if (result.Result != null)
                            newestVersion = result.Result.NewesProVersionCode;
                        this.OnUpdateDetectionCompleted(UpdateDetection.Enum.UpdateStatus.VersionHigh, newestVersion);
                        parseResult = true;
                        break;
                    case JsonUpdateStatus.DependError:
                        this.OnUpdateDetectionCompleted(UpdateDetection.Enum.UpdateStatus.DependVersionError, null);
                        parseResult = true;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the switch is logged and turns into false. This includes
                // exceptions from event handlers, which OnUpdateDetectionCompleted calls
                // synchronously.
                var err = string.Format("对云平台数据更新判断出错：{0}", ex);
                Instance.ShowLog(this.GetType(), err);
                parseResult = false;
            }

            return parseResult;
        }

        /// <summary>
        /// 检查是否登录过
        /// </summary>
        /// <param name="localVersion">本地内置依赖版本</param>
        /// <param name="serverVersion">依赖版本</param>
        /// <returns>本地版本不高于依赖版本</returns>
        private bool CheckIsLogin(string localVersion, string serverVersion)
        {
            int localResult = 0;
            int serverResult = 0;
            // TryParse leaves 0 on failure, so a non-numeric or empty version compares as 0; for
            // example "5" against "abc" gives 5 <= 0, which is false.
            int.TryParse(localVersion, out localResult);
            int.TryParse(serverVersion, out serverResult);

            var errStr = string.Format("获取更新失败，依赖版本和本地版本比较：依赖版本：{0} 本地内置依赖版本：{1}", serverVersion, localVersion);
            Instance.ShowLog(this.GetType(), errStr);
            return localResult <= serverResult;
        }

        /// <summary>
        /// 检测更新
        /// </summary>
        /// <param name="result">服务端更新信息</param>
        private void CheckUpdate(JsonUpdateResult result)
        {
            // Reminder suppression applies only to optional updates while isLogin is true; a
            // mandatory update always opens the window.
            if (!result.IsMustUpdate && this.isLogin)
            {
                UpdateConfigInfo updateConfig = UpdateConfig.Instance.Config;
                // IsRemine is matched against "true" case-insensitively, so "True" also matches.
                // Either that flag, or a stored RemineVersion equal to the newest version code
                // (for example both "1002"), suppresses the prompt.
                if (updateConfig.IsRemine.ToLower() == @"true" || updateConfig.RemineVersion == result.NewesProVersionCode)
                {
                    this.OnUpdateDetectionCompleted(UpdateDetection.Enum.UpdateStatus.ReminUpdate);
                    return;
                }
            }

            this.ShowUpdateWindow(result);
        }
        #endregion 辅助

        #region 消息界面

        /// <summary>
        /// 显示提示消息界面
        /// </summary>
        private void ShowUpdateWindow(JsonUpdateResult result = null)
        {
            // BeginInvoke queues the work on the WPF UI thread and returns at once. The window is
            // created on first use with Helper set to this helper, and the same window is reused
            // on later calls.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.updateWindow == null)
                {
                    this.updateWindow = new WinUpdate();
                    this.updateWindow.Helper = this;
                }
                this.updateWindow.ShowWindow(result);
            }));
        }

        /// <summary>
        /// 激活升级页面
        /// </summary>
        public void ShowUpdateActiveWindow()
        {
            // The null check runs on the calling thread, and Activate is queued to the dispatcher,
            // which ignores any exception it throws.
            if (this.updateWindow == null)
                return ;

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    this.updateWindow.Activate();
                }
                catch (System.Exception)
                {
                }
            }));
        }

        /// <summary>
        /// 启动更新程序
        /// </summary>
        /// <param name="result">信息</param>
        internal void StartUpdateExe(JsonUpdateResult result)
        {
            try
            {
                DownloadArg downloadArg = new DownloadArg();

                Process currentProcess = Process.GetCurrentProcess();

                // FileSize, AttachmentId and NewesProVersionCode come from the server result; the
                // address and product code come from the cached config.
                downloadArg.FileSize = result.FileSize;
                downloadArg.MainProcessName = currentProcess.ProcessName;
                // The full path of the running executable; its folder is where Update.exe is
                // looked for, not the Update folder that holds the INI file.
                downloadArg.StartName = currentProcess.MainModule.FileName;
                downloadArg.DownloadUrl = UrlHelper.GetDownloadFileUrl(UpdateConfig.Instance.Config.Address, result.AttachmentId);
                downloadArg.ProductCode = UpdateConfig.Instance.Config.ProductCode;
                downloadArg.ProVersionCode = result.NewesProVersionCode;
                // All fields of downloadArg are packed by EncodeArg into the single argument
                // string passed to Update.exe.
                string args = CommonHelper.EncodeArg(downloadArg);

                string dir = Path.GetDirectoryName(downloadArg.StartName);
                string startupPath = Path.Combine(dir, "Update.exe");
                ShowLog(this.GetType(), startupPath);

                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.UseShellExecute = true;
                processStartInfo.WorkingDirectory = dir;
                processStartInfo.FileName = startupPath;
                // The runas verb asks for elevation and works only with UseShellExecute true; if
                // the user declines the prompt, Process.Start throws and the catch runs.
                processStartInfo.Verb = "runas";
                processStartInfo.Arguments = args;
                Process.Start(processStartInfo);
            }
            catch (Exception ex)
            {
                var err = "启动更新程序异常：" + ex;
                Instance.ShowLog(this.GetType(), err);
                this.updateWindow.ShowMessage("启动下载程序失败", "错误");
                // The exception text goes out as the event message, with status StartUpdateError.
                this.OnUpdateDetectionCompleted(UpdateDetection.Enum.UpdateStatus.StartUpdateError,ex.ToString());
            }
        }
        #endregion 消息界面

        /// <summary>
        /// frm调用 Helper给label赋值 第三方版本号
        /// </summary>
        public string ProduceVersion
        {
            get
            {
                // Formats the cached ProVersionCode with GetShowVersion for display.
                return CommonHelper.GetShowVersion(UpdateConfig.Instance.Config.ProVersionCode);
            }
        }

        public string ProductCode {
            get {
                return UpdateConfig.Instance.Config.ProductCode;
            }
        }

        public System.Func<System.Collections.Generic.KeyValuePair<bool, string>> UploadingFunc;

        #region 第三方程序方法
        /// <summary>
        /// 第三方程序事件提示
        /// </summary>
        /// <param name="message">提示消息</param>
        internal void ShowLog(Type type, string message)
        {
            // Messages are dropped when no handler is attached; type names the class that sent
            // them.
            if (UpdateDetectionHint != null)
            {
                UpdateDetectionHint(type, message);
            }
        }
        #endregion
    }
}
