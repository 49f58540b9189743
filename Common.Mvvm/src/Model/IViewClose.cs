namespace Common.Mvvm.Model
{
    /// <summary>
    /// 定义关闭模块接口
    /// </summary>
    public interface IViewClose : IViewModel
    {
        /// <summary>
        /// 关闭模式
        /// </summary>
        IViewCloseModel CloseModel { get; set; }
    }
}
