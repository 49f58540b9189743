/*
 * Finds, stops and starts local processes for the updater. IsRun scans the running processes for a
 * name match, Kill ends processes whose name matches exactly and waits for them to exit, and Run
 * launches a file by path once it is found to exist. Exceptions raised while checking a single
 * process or while launching are caught and become a false result.
 */
using System;
using System.IO;

namespace UpdateDepend.Common
{
    public class AppOpenClose
    {   /// <summary>
        /// 判断指定程序是否已经打开运行
        /// </summary>
        /// <param name="processName">要检测的程序名（不带文件路径及后缀名）</param>
        /// <returns></returns>
        public static bool IsRun(string processName)
        {
            System.Diagnostics.Process[] ps;
            ps = System.Diagnostics.Process.GetProcesses();
            foreach (System.Diagnostics.Process p in ps)
            {
                //取得进程名称
                try
                {
                    // This is a substring match, so "Upd" also matches a process named "Updater".
                    // The first hit ends the scan with true.
                    if (p.ProcessName.Contains(processName))
                    {
                        return true;
                    }
                    // MainModule can throw for processes this one may not inspect; the empty catch
                    // skips such a process and continues the scan.
                    if (p.MainModule.FileName.Contains(processName))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                }
            }
            return false;
        }
        /// <summary>
        /// 结束应用程序
        /// </summary>
        /// <param name="fileName"></param>
        public static bool Kill(string fileName)
        {
            var result = true;
            var ps = System.Diagnostics.Process.GetProcesses();
            foreach (System.Diagnostics.Process p in ps)
            {
                //取得进程名称
                try
                {
                    // An exact, case-sensitive match, unlike the substring test in IsRun.
                    if (p.ProcessName.Equals(fileName))
                    {
                        p.Kill();
                        // Waits at most 5000 ms. Each match overwrites result, so it holds the
                        // outcome for the last matching process handled.
                        result = p.WaitForExit(5000);
                        if (!result)
                        {
                            LogHelper.InfoLog(typeof(AppOpenClose), "##60# kill proess failed when update! #");
                        }
                    }
                }
                catch
                {
                    // Covers a process that has already exited or cannot be killed, so the method
                    // returns false unless a later match succeeds.
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// 启动应用程序
        /// </summary>
        /// <param name="fileName"></param>
        public static bool Run(string fileName, out string message)
        {
            var result = false;
            try
            {
                // Formatting with "{0}" gives fileName unchanged, or an empty string for null,
                // which File.Exists reports as missing.
                var fullPath = string.Format("{0}", fileName);
                if (File.Exists(fullPath))
                {
                    System.Diagnostics.Process.Start(fullPath);
                    result = true;
                    message = string.Empty;
                }
                else
                {
                    result = false;
                    message = string.Format("启动程序文件{0}不存在", fileName);
                }

            }
            catch (Exception ex)
            {
                // Any exception from Start lands here; the details go to the log and the caller
                // gets only a generic message.
                LogHelper.ErrorLog(typeof(AppOpenClose), "启动程序失败：", ex);
                message = string.Format("启动程序出现异常");
                result = false;

            }

            return result;
        }
    }
}
