/*
 * Extracts a zip archive into a folder. When a target folder is given, it is deleted and recreated
 * first so extraction starts from an empty folder. Failures are logged and then rethrown to the
 * caller.
 */
using UpdateDepend.Common;
using System;
using System.IO.Compression;

namespace Update.Common
{
    public class ZipFileHelper
    {
        /// <summary>
        /// 解压压缩文件
        /// </summary>
        public static void Decompression(string path, string decomPath = null)
        {
            try
            {
                if (decomPath != null)
                {
                    //如果存在，删除
                    if (IoHelper.IsExistDirectory(decomPath))
                    {
                        IoHelper.DeleteDirectory(decomPath);
                    }
                    //强制创建
                    IoHelper.CreateDirectory(decomPath);
                }
                // ExtractToDirectory throws if a target file already exists, which the clearing
                // above prevents.
                ZipFile.ExtractToDirectory(path, decomPath);
            }
            catch (Exception e)
            {
                LogHelper.ErrorLog(typeof(ZipFileHelper), "#32#Decompression#", e);
                throw;
            }
        }
    }
}
