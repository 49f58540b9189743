using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

namespace Common.Model.PluginsModel.MobileControl
{
    /// <summary>
    /// 作业上传类型
    /// </summary>
    [System.Flags]
    public enum FileUploadType
    {
        /// <summary>
        /// 图片
        /// </summary>
        Image = 0b_0000_0001,
        /// <summary>
        /// 视频
        /// </summary>
        Video = 0b_0000_0010,
    }

    /// <summary>
    /// 连接设置 来源
    /// </summary>
    public enum MobileControlStatusFrom
    {
        /// <summary>
        /// “手机快捷控制”入口（主面板入口）
        /// </summary>
        MainPanel,
        /// <summary>
        /// 白板
        /// </summary>
        Whiteboard,
        /// <summary>
        /// 手机检测入口（当前版本课堂测评中为手机检测，以后其他部分可能颁布为子题作答测验或者其他名称）
        /// </summary>
        CourseTest
    }

    /// <summary>
    /// ppt控制 命令类型
    /// </summary>
    public enum PptControlCmd
    {
        /// <summary>
        /// 开始播放
        /// </summary>
        [Description("startPlay")]
        StartPlay,
        /// <summary>
        /// 停止播放
        /// </summary>
        [Description("overPlay")]
        StopPlay,
        /// <summary>
        /// 上一页
        /// </summary>
        [Description("prePage")]
        PrePage,
        /// <summary>
        /// 下一页
        /// </summary>
        [Description("nextPage")]
        NextPage,
        /// <summary>
        /// 进入ppt
        /// </summary>
        [Description("enterPpt")]
        EnterPpt,
        /// <summary>
        /// 退出ppt
        /// </summary>
        [Description("exitPpt")]
        ExitPpt,
    }

    /// <summary>
    /// 上传目标
    /// 比如白板等
    /// </summary>
    public interface IUploadTarget
    {
        /// <summary>
        /// 获取目标的key，用于判断是否为相同的目标
        /// </summary>
        /// <returns>目标key</returns>
        object GetTargetKey();
        /// <summary>
        /// 获取目标是否符合上传条件
        /// <para>Item1: isValid 是否有效的</para>
        /// <para>Item2: isAlert 是否弹出提醒窗口</para>
        /// <para>Item3: alertMsg 如果弹出，提示的错误信息</para>
        /// <para>Item4: needAsyncUI 如果弹出，是否需要在异步中执行</para>
        /// </summary>
        /// <param name="isActive">上一级 对象是否激活了。如果激活了，白板优先显示作答。如果没激活 并且是自动弹出 则白板优先显示作答</param>
        /// <param name="from">从哪个位置显示的，连接设置</param>
        /// <returns>
        /// <para>Item1: isValid 是否有效的</para>
        /// <para>Item2: isAlert 是否弹出提醒窗口</para>
        /// <para>Item3: alertMsg 如果弹出，提示的错误信息</para>
        /// <para>Item4: needAsyncUI 如果弹出，是否需要在异步中执行</para>
        /// </returns>
        ValueTask<(bool isValid, bool isAlert, string alertMsg, bool needAsyncUI)> GetIsValid(bool isActive, MobileControlStatusFrom from);

        /// <summary>
        /// 当目标关闭后，触发
        /// </summary>
        event System.Action<IUploadTarget> ReceiveClosed;
        /// <summary>
        /// 获取是否可以上传某类型的文件
        /// </summary>
        /// <param name="uploadType">上传类型，传null代表任意类型</param>
        /// <param name="errorMessage">出错信息</param>
        /// <returns>是否可以上传</returns>
        bool GetCanUpload(FileUploadType? uploadType, out string errorMessage);

        /// <summary>
        /// 添加文件开始上传，包括正在等待上传
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="fileType">文件类型</param>
        void AddFileStart(string filePath, FileUploadType fileType);

        /// <summary>
        /// 文件上传中
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="progress">进度范围是 [0-100]</param>
        void AddFileProgress(string filePath, int progress);

        /// <summary>
        /// 文件上传结束
        /// 上传一个文件后，都会调用这个方法
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="isSuccess">是否上传成功</param>
        /// <param name="fileType">文件类型</param>
        void AddFileCompleted(string filePath, bool isSuccess, FileUploadType fileType);

        /// <summary>
        /// 结束整个上传
        /// 将这一次性的所有文件上传完毕后，调用这个方法
        /// </summary>
        void EndUpload();

        /// <summary>
        /// 开始上传，开始为这一次的文件进行上传，这一次性接收到的所有文件
        /// </summary>
        void StartUpload();
    }

    /// <summary>
    /// 手机快捷控制服务接口
    /// </summary>
    public interface IMobileControlService
    {
        /// <summary>
        /// 开始检测
        /// </summary>
        /// <param name="isComputerName">是否用电脑名称，如果为false，用用户名称</param>
        /// <param name="name">当前的电脑名称 或 用户名称</param>
        Task StartCheck(bool isComputerName, string name);

        /// <summary>
        /// 停止检测
        /// </summary>
        /// <returns>task</returns>
        Task StopCheck();

        /// <summary>
        /// 手机退出电脑
        /// </summary>
        event System.Action ExitPc;

        /// <summary>
        /// 收到ppt指令
        /// </summary>
        event System.Func<PptControlCmd, PptStatusChangeInfo> ReceivePptCmd;

        /// <summary>
        /// 上报ppt状态
        /// </summary>
        /// <param name="info">状态</param>
        void ReportPptStatus(PptStatusChangeInfo info);

        /// <summary>
        /// 设置上传目标
        /// </summary>
        /// <param name="targets">目标数组</param>
        void SetUploadTargets(System.Lazy<IUploadTarget>[] targets);

        /// <summary>
        /// 显示连接状态
        /// </summary>
        /// <param name="parentWindow">父窗口</param>
        /// <param name="from">手机控制 连接设置来源</param>
        void ShowMobileControlConnectStatus(Window parentWindow, MobileControlStatusFrom from);
    }
}
