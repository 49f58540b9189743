/*
 * Reads and writes keys of one INI file through the Windows profile-string functions; the file
 * path is fixed when the object is constructed.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace UpdateDepend.Common
{
    public class IniHelper
    {
        private string path = null;

        /// <summary>
        /// Two overloads of the same kernel32 function: one fills a StringBuilder, the other a raw
        /// byte buffer.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string defVal, System.Text.StringBuilder retVal, int size, string filePath);
        
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string defVal, byte[] retVal, int size, string filePath);
         
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath); 
          
        public IniHelper(string path)
        {
            this.path =path;
        }

       
        public long IniWriteValue(string section, string key, string iValue)
        {
            return WritePrivateProfileString(section, key, iValue, this.path);
        }

        public string IniReadValue(string section, string key)
        {
            System.Text.StringBuilder tmpStr = new System.Text.StringBuilder(1024);
            // Reads at most 1024 characters including the terminator, and returns the empty
            // default when the section or key is missing.
            GetPrivateProfileString(section, key, "", tmpStr, 1024, this.path);
            return tmpStr.ToString();
        }

        public byte[] IniReadValues(string section, string key)
        {
            // Returns the whole 1024-byte buffer whatever the value's length, so callers must find
            // the end of the value themselves.
            byte[] tmpStr = new byte[1024];

            GetPrivateProfileString(section, key, "", tmpStr, 1024, this.path);
            return tmpStr;
        }
    }
}
