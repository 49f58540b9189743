using System.Runtime.InteropServices;
using System.Text;

namespace Common.CommonLibrary
{
    /// <summary>
    /// ini 配置文件读取
    /// </summary>
    public static class IniHelper
    {
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string defVal, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// 读取 ini 文件中某节的键值，没有时为空字符串
        /// </summary>
        public static string ReadValue(string file, string section, string key)
        {
            var value = new StringBuilder(1024);
            GetPrivateProfileString(section, key, "", value, 1024, file);
            return value.ToString();
        }
    }
}
