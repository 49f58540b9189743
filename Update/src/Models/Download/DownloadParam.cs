/*
 * Holds one chunk of downloaded bytes and its file offset, used to resume interrupted downloads.
 */
namespace UpdateDepend.Models.Download
{
    public class DownloadParam
    {
        /// <summary>
        /// 文件偏移量，断点下载所需
        /// </summary>
        public long Offset { get; set; }

        /// <summary>
        /// 字节数据
        /// </summary>
        public byte[] Data { get; set; }

        public long Length { get; set; }
    }
}
