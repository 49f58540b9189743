namespace MicroLecturer.Model
{
    /// <summary>
    /// 服务器返回的信息状态
    /// </summary>
    public enum ResponseStatus
    {
        /// <summary>
        /// 正常处理成功
        /// </summary>
        success = 0,
        /// <summary>
        /// 正常消息只给出信息
        /// </summary>
        infomation = 1,
        /// <summary>
        /// 正常消息警告
        /// </summary>
        warning = 2,
        /// <summary>
        /// 因为各种原因，导致服务器无法正常处理
        /// </summary>
        error = 3
    }
}
