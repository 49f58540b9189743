namespace Common.Model.Login
{
    /// <summary>
    /// 获取im id
    /// </summary>
    public interface IGetIMId
    {
        /// <summary>
        /// 获取当前im id
        /// </summary>
        string GetIMId();
    }
}
