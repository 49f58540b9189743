namespace MicroLecturer.Model
{
    /// <summary>
    /// Chosen through CommonDataHelper.IMUseType; Standalone is 0 and is the default.
    /// </summary>
    public enum IMUseType
    {
        /// <summary>
        /// 独立使用
        /// </summary>
        Standalone,
        /// <summary>
        /// 班级问答集成时使用
        /// </summary>
        Integration_ClassQA
    }
}
