namespace Common.Mvvm.Model
{
    /// <summary>
    /// 监听界面关闭动作
    /// </summary>
    public interface IViewClosing:IViewModel
    {
        /// <summary>
        /// 关闭的时候调用
        /// </summary>
        /// <returns></returns>
        bool IsCancelCloseView();
    }
}
