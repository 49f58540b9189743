/*
 * Formats values for display and builds the updater's launch argument. Version codes become
 * "vX.Y.Z" strings, and byte counts become sizes in Byte, K, M or G. A DownloadArg is serialized
 * to JSON through SerializeHelper, then rewritten so it contains no quotes or spaces.
 */
using System.Runtime.Serialization.Json;
using System.Web;
using UpdateDetection.Enum;
using System;
using UpdateDetection.Model;

namespace UpdateDetection.Common
{
    /// <summary>
    /// 公共辅助类
    /// </summary>
    class CommonHelper
    {
        #region 版本

        /// <summary>
        /// 显示版本
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static string GetShowVersion(string version)
        {
            string strReturn = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(version))
                {
                    version = string.Empty;
                    return strReturn;
                }

                #region 最后的保证

                // Normalizes the code to exactly ten characters, keeping the last ten or
                // left-padding with '0', so the fixed-position splits below never run past the
                // end. Example: "0102000123" gives major "01" trimmed to "1", minor "0" and rest
                // "2000123", so the result is "v1.0.2000123".
                if (version.Length > 10)
                {
                    version = version.Substring(version.Length - 10);
                }
                else if (version.Length < 10)
                {
                    version = version.PadLeft(10, '0');
                }

                #endregion

                var bigV = version.Substring(0, 2);
                // Only one leading zero is removed, so a major part of "00" shows as "0".
                if (bigV.StartsWith("0"))
                {
                    bigV = bigV.Substring(1);
                }
                var smallV = version.Substring(2, 1);
                var miniV = version.Substring(3);
                strReturn = string.Format("v{0}.{1}.{2}", bigV, smallV, miniV);
            }
            catch (Exception)
            {
                // On failure the input is returned unformatted, after any truncation or padding
                // above.
                strReturn = version;
            }

            return strReturn;
        }

        #endregion

        /// <summary>
        /// 下载参数编码：Json序列化后替换引号和空格，作为 Update.exe 的单个启动参数
        /// </summary>
        internal static string EncodeArg(DownloadArg downloadArg)
        {
            string args = SerializeHelper.JsonSerialize<DownloadArg>(downloadArg);
            // Neither marker contains a quote or a space, so to restore the JSON the receiving
            // side must turn both markers back into quotes and spaces.
            args = args.Replace("\"", @"!~&$#"); // 双字符""
            args = args.Replace(" ", @"*^&%"); // 单字符空格
            return args;
        }

        /// <summary>
        /// 根据文件大小换算
        /// </summary>
        /// <param name="fileSize"></param>
        /// <returns></returns>
        public static string GetByteSizeStr(long fileSize)
        {
            string size = "";
            long fSize = 0;
            fSize = fileSize;
            // The thresholds are 1024, 1024² and 1024³. For example, 1536 gives "1.50 K" and 500
            // gives "500.00 Byte". Negative sizes fall into the first branch.
            if (fSize < 1024)
            {
                size = fSize.ToString("F2") + " Byte";
            }
            else if (fSize >= 1024 && fSize < 1048576)
            {
                size = (fSize / 1024d).ToString("F2") + " K";
            }
            else if (fSize >= 1048576 && fSize < 1073741824)
            {
                size = (fSize / 1024d / 1024d).ToString("F2") + " M";
            }
            else if (fSize >= 1073741824)
            {
                size = (fSize / 1024d / 1024d / 1024d).ToString("F2") + " G";
            }

            return size;
        }
    }
}
