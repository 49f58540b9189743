namespace MicroLecturer.Model.Enums
{
    /// <summary>
    /// 用户网络状态，同时也是手机端修改后用于移动端显示状态
    /// </summary>
    public enum UserNetStatus
    {
        /// <summary>
        /// 在线
        /// </summary>
     OnLine
    ,
        /// <summary>
        /// 隐身
        /// </summary>
    UnOnLine
    }
}
