/*
 * Central source of the updater's fixed paths and rules. These cover the Update working folder
 * under the application directory, its extraction and backup subfolders, the names excluded from
 * copying, a write-permission probe and the parsing of start-up arguments. Every path is built by
 * concatenating onto UserDir, so it relies on that base ending with a separator.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UpdateDepend.Common
{
    public class UpdateHelper
    {
        /// <summary>
        /// Name of the working folder under the application directory, used for downloads,
        /// extraction and backups.
        /// </summary>
        private static string updateDirName = "Update";
        /// <summary>
        /// 本地程序的配置文件名
        /// </summary>

        private static string configFileName = "UpdateConfig.ini";
        /// <summary>
        /// 本地程序路经
        /// </summary>
        public static string UserDir = AppDomain.CurrentDomain.BaseDirectory;


        public UpdateHelper()
        {
            
        }
        
        /// <summary>
        /// 不需要更新的文件
        /// </summary>
        /// <returns></returns>
        public static List<string> GetNotUpdateFileList()
        {
            // Returns a new list on each call; names are relative to the base directory, and
            // FileUpdate.CopyFile compares them there case-insensitively.
            return new List<string>() { @"Update.exe" };
        }

        /// <summary>
        /// 不会拷贝的文件夹
        /// </summary>
        /// <returns></returns>
        public static List<string> GetNotUpdateDirectory()
        {
            // The folder name is joined to the base directory, so only a top-level Update folder
            // in the package is skipped.
            return new List<string>() { @"Update" };
        }

        /// <summary>
        /// 备份原文件路径
        /// </summary>
        /// <returns></returns>
        public static string GetBackupFilePath()
        {
            // Lies inside the Update folder, next to the extraction folder and downloaded
            // packages.
            return string.Format(@"{0}{1}\BackFileTemp", UserDir, updateDirName);
        }

        /// <summary>
        /// 获取解压更新文件路径
        /// </summary>
        /// <returns></returns>
        public static string GetUpdateFileDecomPath()
        {
            return string.Format(@"{0}{1}\UpdateDecomTemp", UserDir, updateDirName);
        }
        /// <summary>
        /// 检验写文件权限
        /// </summary>
        /// <returns></returns>
        public static bool CheckWriteFileAuthority(string directory)
        {
            try
            {
                // Probes by creating, writing and deleting a uniquely named text file in the
                // directory; any exception, including one from the delete, returns false.
                string newFileName = string.Format("{0}\\{1}.txt", directory, Guid.NewGuid().ToString());

                FileInfo fi = new FileInfo(newFileName);
                StreamWriter sw = fi.AppendText();
                sw.WriteLine("测试输入");
                sw.Close();
                File.Delete(newFileName);
                return true;
            }
            catch (Exception e)
            {
            }
            return false;
        }

        /// <summary>
        /// 获取更新文件及全路径
        /// </summary>
        /// <param name="runDir"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetUpdateFullFileName(string runDir, string fileName)
        {
            // Creates the Update folder if needed, then returns the path of the file inside it.
            IoHelper.CreateDirectory( string.Format("{0}{1}", runDir, updateDirName) );
            return string.Format("{0}{1}\\{2}", runDir, updateDirName, fileName);
        }

        /// <summary>
        /// 下载参数解码：还原启动参数中替换掉的引号和空格，得到Json
        /// </summary>
        public static string DecodeArg(string arg)
        {
            // Replacements run in order, quotes first; text containing neither marker is returned
            // unchanged.
            var downParam = arg.Replace("!~&$#", "\"");
            downParam = downParam.Replace("*^&%", " ");
            return downParam;
        }

        /// <summary>
        /// 判断是否是自动刷新更新
        /// </summary>
        /// <param name="parm">传递的参数</param>
        /// <returns>默认是自动，传入第一个参数是手动更新时，则返回false</returns>
        public static bool GetIsAutoRefresh(object parm)
        {
            // Only a first argument exactly equal to this marker, compared case-sensitively,
            // selects manual mode. Null, a value that is not a string array, or an empty array all
            // count as automatic.
            string fg = "ManualUpdate";

            string[] parms = parm as string[];

            if (parms == null || parms.Length == 0)
            {
                return true;
            }

            if (parms[0] == fg)
            {
                return false;
            }
            return true;
        }
       
    }
}
