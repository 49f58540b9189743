/*
 * Makes thumbnails of image files with ImageConvert. The first overload copies the source into a
 * temporary directory under a fresh GUID name, keeps that copy itself as the result for GIFs, and
 * otherwise writes a thumbnail to the given small-file path and deletes the copy. The second
 * overload writes a thumbnail straight from the source file at a size the caller chooses.
 */
using Common.Log;
using Common.CustomControls.WPFGif;
using System;
using System.IO;
using System.Windows;

using Logger = Common.Log;
using MsgBox = DialogView.MsgBox;

namespace IMControl.Helper
{
    public static class FileIOHelper
    {
        /// <summary>
        /// 复制文件到保存目录中
        /// 判断是不是图片,需要生成小图
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="smallFileName"></param>
        /// <returns></returns>
        public static bool CreateSmallImage(string fileName, ref string smallFileName, string tmpsavedir)
        {
            //初始化缓存目录
            if (string.IsNullOrEmpty(tmpsavedir) || !File.Exists(fileName))
                return false;
            string newTrueFileName = null;
            try
            {
                string extName = Path.GetExtension(fileName).ToLower();

                // The directory is joined by plain concatenation, so it must end with a separator:
                // "C:\tmp\" with ".png" gives "C:\tmp\<guid>.png".
                newTrueFileName = string.Format("{0}{1}{2}", tmpsavedir, Guid.NewGuid().ToString(), extName);
                var tmpdir = Path.GetDirectoryName(newTrueFileName);
                if (!Directory.Exists(tmpdir)) Directory.CreateDirectory(tmpdir);
                File.Copy(fileName, newTrueFileName);
                //根据文件类型 创建相应的缩略图
                if (extName == ".gif")
                {
                    // For a GIF the temporary copy itself is the result and is returned before the
                    // delete below, so it stays on disk.
                    smallFileName = newTrueFileName;
                    return true;
                }
                // The thumbnail is made from the copy with bounds 80 and 50.
                using (var img = ImageConvert.GetThumbnail(newTrueFileName, false, 80, 50))
                {
                    //处理文件名称
                    if (!File.Exists(smallFileName))
                    {
                        // The format detected from the file wins; the loaded image's RawFormat is
                        // only the fallback.
                        var imgformat = ImageConvert.GetImageFormat(newTrueFileName)
                        ?? img.RawFormat;
                        img.Save(smallFileName, imgformat);
                    }
                }
                File.Delete(newTrueFileName);

                return true;
            }
            catch (Exception)
            {
                // The temporary copy is removed as on success.
                if (File.Exists(newTrueFileName))
                    File.Delete(newTrueFileName);
                // A failure still counts as success when a small image already exists at the
                // target path.
                if (File.Exists(smallFileName))
                {
                    return true;
                }
                return false;
            }
        }

        public static bool CreateSmallImage(string rawfileName, string destfilename, int nw = 200, int nh = 150)
        {
            // Sizes below 1 fall back to the defaults: nw 0 gives 200 and nh -5 gives 150.
            nw = (nw < 1 ? 200 : nw);
            nh = (nh < 1 ? 150 : nh);
            try
            {
                using (var img = ImageConvert.GetThumbnail(rawfileName, false, nw, nh))
                {
                    //处理文件名称
                    if (!File.Exists(destfilename))
                    {
                        var imgformat = ImageConvert.GetImageFormat(rawfileName)
                        ?? img.RawFormat;
                        img.Save(destfilename, imgformat);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Every failure is logged and reported as false; nothing is cleaned up.
                ComLogHelper.Error(typeof(FileIOHelper), "#95#,create thumb img failed !", ex);
                return false;
            }
        }
    }
}
