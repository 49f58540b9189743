/*
 * Declares four data categories and a directory helper; Directory.CreateDirectory also creates any
 * missing parent directories and does nothing if the directory already exists.
 */
using System.IO;

namespace IMControl.Util
{
    /// <summary>
    /// 本地保存的数据类别
    /// </summary>
    public enum IMSaveDataType
    {
        Image,
        Thumb,
        Files,
        Header
    }

    public static class IoHelper
    {
        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }
    }
}
