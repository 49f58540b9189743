namespace Common.Mvvm.Model
{
    /// <summary>
    /// 用于在界面完成加载后执行的操作接口
    /// </summary>
    public interface IViewLoaded: IViewModel
    {
        /// <summary>
        /// 监听界面完成后调用
        /// </summary>
        /// <returns></returns>
        void LoadedAsync();
    }
}
