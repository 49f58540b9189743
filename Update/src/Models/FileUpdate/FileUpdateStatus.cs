namespace UpdateDepend.Models.FileUpdate
{
    /// <summary>
    /// Final result of an update run; Exit is a separate outcome from Faild.
    /// </summary>
    public enum FileUpdateStatus
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// 失败
        /// </summary>
        Faild,
        /// <summary>
        /// 退出
        /// </summary>
        Exit
    }
}
