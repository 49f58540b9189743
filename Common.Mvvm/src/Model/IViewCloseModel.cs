using System.Windows.Input;

namespace Common.Mvvm.Model
{
    /// <summary>
    /// 用于MVVM监听关闭的窗体操作
    /// </summary>
    public delegate void WindowClosedHandel();
    /// <summary>
    /// 关闭模型接口
    /// </summary>
    public interface IViewCloseModel
    {
        /// <summary>
        /// Raised by Close() to ask the bound window to close. RegisterDataContext subscribes to
        /// it.
        /// </summary>
        event WindowClosedHandel WindowClosed;
        /// <summary>
        /// 关闭命令
        /// </summary>
        ICommand CloseCommand { get; set; }
        void Close();
    }
}
