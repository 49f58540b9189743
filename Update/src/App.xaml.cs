/*
 * Runs the updater process: it reads the first command-line argument, decodes it and deserializes
 * it as JSON into a DownloadArg. A named mutex makes sure only one updater instance runs. It then
 * shows WinUpdate modally. Whatever happens, the finally block releases the mutex and ends the
 * process.
 */
using System.Threading;
using System.Windows;
using UpdateDepend.Common;
using UpdateDepend.Models;

namespace UpdateDepend
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// mutex
        /// </summary>
        private Mutex mutex;
        /// <summary>
        /// mutex string
        /// </summary>
        private string mutexStr = "jalneza_soft_pc_messenger_update_bb_2015_start_mutex";

        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            try
            {
                var args = e.Args;
                // With no argument, the method logs and returns, but the finally block still ends
                // the process.
                if (args.Length == 0)
                {
                    LogHelper.InfoLog(this.GetType(), "没有获取到下载参数，取消下载。");
                    return;
                }
                var downParam = UpdateHelper.DecodeArg(args[0]);
                LogHelper.InfoLog(this.GetType(), "下载参数：\r\n" + downParam);
                //解析参数
                var downloadArg = SerializeHelper.JsonDeserialize<DownloadArg>(downParam);

	            bool createdNew = false;
                //启动更新进程
                mutex = new Mutex(true, mutexStr, out createdNew);
	            // createdNew is false when another process already holds this named mutex, so this
	            // instance logs and quits.
	            if (!createdNew)
	            {
		            LogHelper.InfoLog(this.GetType(), "下载程序已经在运行");
		            return;
	            }
                //打开UI
                var downWin = new WinUpdate(downloadArg);

	            // ShowDialog blocks until the update window closes; only after that does the
	            // finally block run.
	            downWin.ShowDialog();
                
            }
            catch (System.Exception ex)
            {
                LogHelper.ErrorLog(this.GetType(), "启动更新程序失败", ex);
                return;
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.Close();
                }
                // Runs on every path, including early returns and exceptions, so the exit code is
                // always 0.
                System.Environment.Exit(0);
            }
        }
    }
}
