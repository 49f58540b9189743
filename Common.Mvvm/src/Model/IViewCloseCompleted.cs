namespace Common.Mvvm.Model
{
    /// <summary>
    /// 监听界面关闭完成接口
    /// </summary>
    public interface IViewCloseCompleted : IViewModel
    {
        /// <summary>
        /// 关闭完成About
        /// </summary>
        void CloseCompleted();
    }
}
