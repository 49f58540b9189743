namespace MicroLecturer.Model
{

   public enum WindowsStatus
    {
        Nomal = 0,
        Max = 1,
        Min = 2,
        /// <summary>
        /// Explicit values stop at 3; Show is 4 and Active is 5.
        /// </summary>
        Hide=3,
        /// <summary>
        /// 显示主窗口
        /// </summary>
        Show,
        /// <summary>
        /// 激活窗体
        /// </summary>
        Active
    }
   
}
