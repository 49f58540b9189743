namespace MicroLecturer.Model.Enums
{
   public enum AppModel
    {
        Message,
        Live,
        Test,
        /// <summary>
        /// The spelling is kept; renaming it breaks any code that stores or compares the name.
        /// </summary>
        Learen,
        /// <summary>
        /// 课程答疑
        /// </summary>
        CourseQA,
        /// <summary>
        /// 更多应用，集成时隐藏
        /// </summary>
        MoreModel,
        /// <summary>
        /// 待处理事项
        /// </summary>
        Main,
        SysSet
    }
}
