namespace Common.IM.Enums
{
    /// <summary>
    /// 下载图片的类型
    /// </summary>
    public enum DownloadImageType
    {
        /// <summary>
        /// 原图
        /// </summary>
        Original = 0,
        /// <summary>
        /// 缩略图
        /// </summary>
        Thumb = 1,
        /// <summary>
        /// 大图
        /// </summary>
        Large = 2,
    }
}
