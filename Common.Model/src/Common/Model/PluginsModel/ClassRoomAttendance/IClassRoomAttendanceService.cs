using System.Windows;

namespace Common.Model.PluginsModel.ClassRoomAttendance
{
    /// <summary>
    /// 课堂考勤服务
    /// </summary>
    public interface IClassRoomAttendanceService
    {
        /// <summary>
        /// 打开课堂考勤窗口
        /// </summary>
        /// <param name="parentWindow">父窗口</param>
        void Open(Window parentWindow);
    }
}
