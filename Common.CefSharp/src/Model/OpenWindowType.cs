using System.ComponentModel;

namespace CommonLibrary.CefSharp.Model
{
    /// <summary>
    /// 打开窗口行为类型
    /// </summary>
    public enum OpenWindowType
    {
        /// <summary>
        /// 浏览器方式打开
        /// <para>type : "browser"</para>
        /// </summary>
        [Description("browser")]
        Browser,

        /// <summary>
        /// 原生窗口打开
        /// <para>type : "native"</para>
        /// </summary>
        [Description("native")]
        Native,

        /// <summary>
        /// 本窗口跳转
        /// <para>type : "self"</para>
        /// </summary>
        [Description("self")]
        Self,

        /// <summary>
        /// 作业界面
        /// </summary>
        [Description("assignment")]
        Assignment,

        /// <summary>
        /// 考试界面
        /// </summary>
        [Description("exam")]
        Exam
    }
}
