namespace UpdateDepend.Common
{
    public class GetFileUrl
    {
        /// <summary>
        /// 获取最新文件信息url
        /// </summary>
        /// <param name="ipaddress"></param>
        /// <param name="port"></param>
        /// <param name="productCode"></param>
        /// <param name="proVersionCode"></param>
        /// <returns></returns>
        public static string GetUpdateInfoUrl(string ipaddress, int port, string productCode, string proVersionCode)
        {
            return string.Format("http://{0}:{1}/center/openservices/productversion/findProVersionCode?productCode={2}&proVersionCode={3}", ipaddress, port, productCode, proVersionCode);
        }


        /// <summary>
        /// 获取文件信息url
        /// </summary>
        /// <param name="ipaddress"></param>
        /// <param name="port"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static string GetFileInfoUrl(string ipaddress, int port, string token)
        {
            return string.Format("http://{0}:{1}/fs/fileDataTempSource/downloadFileMetaDataTemp?fdfsId={2}", ipaddress, port, token);
        }
        /// <summary>
        /// 获取文件下载url
        /// </summary>
        /// <param name="ipaddress"></param>
        /// <param name="port"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static string GetFileDownloadUrl(string ipaddress, int port, string token)
        {
            return string.Format("http://{0}:{1}/center/file/download.htm?fastDFSId={2}", ipaddress, port, token);
        }

    }
}
