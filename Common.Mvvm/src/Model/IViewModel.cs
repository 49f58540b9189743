namespace Common.Mvvm.Model
{
    /// <summary>
    /// 视图模型的标记接口
    /// </summary>
    public interface IViewModel
    {
    }
}
