using System.Net.NetworkInformation;

namespace UpdateDetection.Common
{
    /// <summary>
    /// 连接地址
    /// </summary>
    class UrlHelper
    {
        /// <summary>
        /// 更新信息地址
        /// </summary>
        /// <param name="address"></param>
        /// <param name="productCode"></param>
        /// <param name="proVersionCode"></param>
        /// <param name="release"></param>
        /// <returns></returns>
        public static string GetUpdateInfoUrl(string address, string productCode, string proVersionCode,string release)
        {
            // Parameters are inserted unencoded, so values must already be URL-safe. The doubled
            // "&&" adds an empty parameter before release.
            return $"{address}/center/openservices/productversion/findProVersionCode?productCode={productCode}&proVersionCode={proVersionCode}&&release={release}";
        }

        /// <summary>
        /// 获取下载文件连接
        /// </summary>
        /// <returns></returns>
        public static string GetDownloadFileUrl(string address, string fileId)
        {
            // The file id is inserted as is, without encoding.
            return $"{address}/center/file/download.htm?fastDFSId={fileId}";
        }
    }
}
