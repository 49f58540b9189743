/*
 * Reads and writes an INI file through the Win32 profile functions, with the file path fixed when
 * the instance is created. Writes go straight to the file. Reads use a 1024-unit buffer, so longer
 * values come back truncated, and a missing key yields the empty default.
 */
using System.Runtime.InteropServices;
using System.Text;


namespace UpdateDetection.Common
{
    class IniHelper
    {
        private string path;

        internal IniHelper(string path)
        {
            this.path = path;
        }

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string defVal, StringBuilder retVal,int size, string filePath);
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern int GetPrivateProfileString(string section, string key, string defVal,byte[] retVal,int size, string filePath);
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern long WritePrivateProfileString(string section, string key, string val,string filePath);
        /// <summary>
        /// 写Ini
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="iValue"></param>
        public void IniWriteValue(string section, string key, string iValue)
        {
            // The API's return value is ignored, so a failed write goes unnoticed.
            WritePrivateProfileString(section, key, iValue, path);
        }
        /// <summary>
        /// 读取键值
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string IniReadValue(string section, string key)
        {
            var temp = new StringBuilder(1024);
            GetPrivateProfileString(section, key, "", temp, 1024, path);
            return temp.ToString();
        }
        /// <summary>
        /// 读取键值
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public byte[] IniReadValues(string section, string key)
        {
            byte[] temp = new byte[1024];
            // Returns the whole 1024-byte ANSI buffer, with unused bytes left zero, so the caller
            // must find where the text ends. With a null key the buffer holds several
            // zero-separated names.
            GetPrivateProfileString(section, key, "", temp, 1024, path);
            return temp;
        }
    }
}
