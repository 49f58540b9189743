using System.Runtime.Serialization;


namespace UpdateDetection.Model
{
    /// <summary>
    /// 下载参数
    /// </summary>
    [DataContract]
    internal class DownloadArg
    {
        /// <summary>
        /// 启动程序
        /// </summary>
        [DataMember(Name = "startName")]
        public string StartName { get; set; }

        /// <summary>
        /// 文件长度
        /// </summary>
        [DataMember(Name = "fileSize")]
        public long FileSize { get; set; }

        /// <summary>
        /// 下载连接
        /// </summary>
        [DataMember(Name = "downloadUrl")]
        public string DownloadUrl { get; set; }

        /// <summary>
        /// 产品编号
        /// </summary>
        [DataMember(Name = "productCode")]
        public string ProductCode { get; set; }

        /// <summary>
        /// 版本编号
        /// </summary>
        [DataMember(Name = "proVersionCode")]
        public string ProVersionCode { get; set; }

        /// <summary>
        /// 主进程名称
        /// </summary>
        [DataMember(Name = "mainProcessName")]
        public string MainProcessName { get; set; }
    }
}
