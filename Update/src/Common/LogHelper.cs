/*
 * Writes error and information messages to the Windows event log under a fixed log name and
 * source, registering the source on first use; any exception inside WriteLog is swallowed.
 */
using System;
using System.Diagnostics;

namespace UpdateDepend.Common
{
    /// <summary>
    /// 只做把事件写入EventLog的事件查看器里边的应用程序日志里，不做输出日志记录的文件夹操作
    /// </summary>
    public static class LogHelper
    {
        static LogHelper()
        {
            
        }

        /// <summary>
        /// 写错误异常
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        /// <param name="ex"></param>
        public static void ErrorLog(Type type, string msg, Exception ex)
        {
            // The entry contains the type's full name, the message and the exception's ToString
            // text, separated by CRLF.
            WriteLog(string.Format("{0}\r\n{1}\r\n{2}", type.FullName, msg, ex), EventLogEntryType.Error);
        }

        /// <summary>
        /// 输出信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        public static void InfoLog(Type type, string msg)
        {
            WriteLog(string.Format("{0}\r\n{1}", type.FullName, msg), EventLogEntryType.Information);
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="type"></param>
        private static void WriteLog(string msg, EventLogEntryType type)
        {
            try
            {
                string appName = "ElleTia";
                string source = "MessengerDwonload";

                //创建EventLog对象，如果不存在则会创建YNSoft，如果存在的话则不会创建

                using EventLog eventLog = new EventLog(appName);
                // If checking or creating the source throws, the catch below swallows it and the
                // entry is lost.
                if (!EventLog.SourceExists(source))
                {
                    EventLog.CreateEventSource(source, appName);
                }
                // The source is registered to the log name used above, so entries written through
                // it go to that log.
                eventLog.Source = source;
                eventLog.WriteEntry(msg, type);
            }
            catch (Exception)
            {

            }
        }
    }
}
