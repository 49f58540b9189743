/*
 * Static file-system helpers over System.IO. They cover existence checks, deletes that report
 * failure as false instead of throwing, recursive file counting and copying, and a directory
 * creator that builds a backslash-separated path one level at a time.
 */
using System;
using System.IO;

namespace UpdateDepend.Common
{
    public class IoHelper
    {
        /// <summary>
        /// 文件夹是否存在
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool IsExistDirectory(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// 创建文件夹，可循环创建
        /// </summary>
        /// <param name="path"></param>
        public static void CreateDirectory(string path)
        {
            // Null or empty input does nothing.
            if (string.IsNullOrEmpty( path ))
            {
                return;
            }

            path = path.Trim();
            // Splits only on backslashes and skips empty segments, then creates each missing
            // prefix in turn, e.g. a\b\c creates a, then a\b, then a\b\c.
            string[] paths = path.Split('\\');
            string createName = string.Empty;
            for (int i = 0; i < paths.Length; i++)
            {
                if ( !string.IsNullOrEmpty( paths[i] ))
                {
                    // Segments are trimmed, so spaces around separators are dropped from the
                    // created names.
                    string name = paths[i].Trim();

                    if (i > 0)
                    {
                        createName += @"\" + name;
                    }
                    else
                    {
                        createName += name;
                    }
                    if (!IsExistDirectory(createName))
                    {
                        Directory.CreateDirectory(createName);
                    }
                }
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="path"></param>
        public static bool DeleteFile(string path)
        {
            try
            {
                // Any exception, such as an access error, becomes false; File.Delete does not
                // throw for a file that does not exist.
                File.Delete(path);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="path"></param>
        public static bool DeleteDirectory(string path)
        {
            bool result = true;
            // A missing directory counts as success; an existing one is deleted with all its
            // contents, and any failure returns false.
            if (IsExistDirectory(path))
            {
                try
                {
                    DirectoryInfo d = new DirectoryInfo(path);
                    d.Delete(true);
                }
                catch (Exception ex)
                {
                    result = false;
                }
            }

            return result;
        }


        /// <summary>
        /// 判断文件是否存在
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool IsExistsFile(string fileName)
        {
            return File.Exists(fileName);
        }

        /// <summary>
        /// 备份文件
        /// </summary>
        /// <param name="path"></param>
        public static void BackupFile(string path, string backupPath)
        {
            // Copies into backupPath with the layout rules of CopyFile below.
            CopyFile(path, backupPath);
        }

        /// <summary>
        /// 获取文件夹内文件数量
        /// </summary>
        /// <param name="dirctoryPath"></param>
        /// <returns></returns>
        public static int GetFileCount(string dirctoryPath)
        {
            // Counts files in the folder and all its subfolders recursively; a missing folder
            // gives 0.
            int count = 0;
            DirectoryInfo directoryInfo = new DirectoryInfo(dirctoryPath);
            if (directoryInfo.Exists)
            {
                count += directoryInfo.GetFiles().Length;

                DirectoryInfo[] dires = directoryInfo.GetDirectories();
                foreach (DirectoryInfo d in dires)
                {
                    count += GetFileCount(d.FullName);
                }
            }

            return count;
        }

        /// <summary>
        /// 拷贝文件
        /// </summary>
        /// <param name="path">源文件路径</param>
        /// <param name="copyPath">拷贝文件路径</param>
        public static void CopyFile(string path, string copyPath)
        {
            // copyPath is created even when path does not exist.
            if (!IsExistDirectory(copyPath))
            {
                CreateDirectory(copyPath);
            }
            if (IsExistsFile(path))
            {
                FileInfo fileInfo = new FileInfo(path);
                // This version inserts the separator itself, so copyPath needs no trailing
                // backslash. A directory source is copied into a new subfolder named after it,
                // e.g. copying folder x into y gives y\x.
                string copyFileName = string.Format(@"{0}\{1}", copyPath, fileInfo.Name);
                File.Copy(path, copyFileName, true);
            }
            else if (IsExistDirectory(path))
            {
                // Files and subfolders of the source are copied recursively into copyDictoryPath,
                // which each recursive call creates if missing.
                DirectoryInfo dir = new DirectoryInfo(path);
                string copyDictoryPath = string.Format(@"{0}\{1}", copyPath, dir.Name);

                FileInfo[] files = dir.GetFiles();
                if (files != null)
                {
                    foreach (FileInfo file in files)
                    {
                        CopyFile(file.FullName, copyDictoryPath);
                    }
                }

                DirectoryInfo[] dires = dir.GetDirectories();
                if (dires != null)
                {
                    foreach (DirectoryInfo d in dires)
                    {
                        CopyFile(d.FullName, copyDictoryPath);
                    }
                }
            }
        }
    }
}
