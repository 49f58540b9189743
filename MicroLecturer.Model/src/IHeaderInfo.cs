using System.Windows.Media;

namespace MicroLecturer.Model
{
    /// <summary>
    /// Adds header icon data to the ID and name lookup contract, so implementers can also be added
    /// to the shared name table.
    /// </summary>
    public interface IHeaderInfo : INameInfo
    {
        /// <summary>
        /// 配置会话头像字符 
        /// 头像字符第一位为字，其他为颜色16进制
        /// </summary>
        string HeaderIconStr { get; set; }
        /// <summary>
        /// 会话头像
        /// </summary>
        ImageSource HeaderIcon { get; set; }

    }
}
