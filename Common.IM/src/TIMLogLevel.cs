/*
 * Log levels with Off at 0, then rising severity from Verbose to Assert at 6, each described in
 * Chinese.
 */
using System.ComponentModel;

namespace Common.IM
{
    /// <summary>
    /// 日志级别
    /// </summary>
    public enum TIMLogLevel
    {
        [Description("关闭日志输出")]
        Off = 0,
        [Description("开发调试过程中一些详细信息日志")]
        Verbose = 1,
        [Description("调试日志")]
        Debug = 2,
        [Description("信息日志")]
        Info = 3,
        [Description("警告日志")]
        Warn = 4,
        [Description("错误日志")]
        Error = 5,
        [Description("断言日志")]
        Assert = 6,
    }
}
