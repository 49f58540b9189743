namespace UpdateDetection.Model
{
    /// <summary>
    /// Values kept as strings, including the flag IsRemine, as read from or written to the INI
    /// file.
    /// </summary>
    internal class UpdateConfigInfo
    {
        public string RemineVersion { get; set; }

        public string IsRemine { get; set; }

        /// <summary>
        /// 更新服务地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 产品编号
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 产品版本
        /// </summary>
        public string ProVersionCode { get; set; }

        /// <summary>
        /// 版本类型
        /// </summary>
        public string Release { get; set; }
    }
}
