using System.ComponentModel;

namespace CommonLibrary.CefSharp.Model
{
    /// <summary>
    /// 打开窗口行为类型
    /// </summary>
    public enum OpenWindowDataKey
    {
        /// <summary>
        /// 课件制作
        /// <para>key : courseDesign</para>
        /// </summary>
        [Description("courseDesign")]
        CourseDesign,

        /// <summary>
        /// 课程列表
        /// <para>key : course</para>
        /// </summary>
        [Description("course")]
        CourseList,

        /// <summary>
        /// 创建直播
        /// </summary>
        [Description("live-create")]
        [Title("创建直播")]
        LiveCreate,

        /// <summary>
        /// 编辑直播
        /// </summary>
        [Description("live-edit")]
        [Title("编辑直播")]
        LiveEdit,

        /// <summary>
        /// 复制直播
        /// </summary>
        [Description("live-copy")]
        [Title("创建直播")]
        LiveCopy,

        /// <summary>
        /// 直播进行界面
        /// </summary>
        [Description("live-enter")]
        LiveEnter,

        /// <summary>
        /// 视频回放
        /// </summary>
        [Description("live-view-video")]
        [Title("视频回放")]
        LiveViewVideo,

        /// <summary>
        /// 创建双师课堂
        /// </summary>
        [Description("class-create")]
        [Title("创建双师课堂")]
        ClassCreate,

        /// <summary>
        /// 编辑双师课堂
        /// </summary>
        [Description("class-edit")]
        [Title("编辑双师课堂")]
        ClassEdit,

        /// <summary>
        /// 复制双师课堂
        /// </summary>
        [Description("class-copy")]
        [Title("创建双师课堂")]
        ClassCopy,

        /// <summary>
        /// 视频回放
        /// </summary>
        [Description("class-view-video")]
        [Title("视频回放")]
        ClassViewVideo,

        /// <summary>
        /// 双师课堂进入界面
        /// </summary>
        [Description("class-enter")]
        ClassEnter,

        /// <summary>
        /// 双师课堂审核界面
        /// </summary>
        [Description("class-audit")]
        ClassAudit
    }
}
