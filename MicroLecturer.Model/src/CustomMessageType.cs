namespace MicroLecturer.Model
{
    /// <summary>
    /// 自定义类型
    /// </summary>
    public enum CustomMessageType
    {
        /// <summary>
        /// Starts at 100 so custom types stay clear of the low values; LineBreak is 101, Hyperlink
        /// 102 and so on.
        /// </summary>
        None = 100,

        /// <summary>
        /// 换行
        /// </summary>

        LineBreak,
        /// <summary>
        /// 超链接
        /// </summary>
        Hyperlink,
        /// <summary>
        /// 提示
        /// </summary>
        Prompt,

        /// <summary>
        /// 摇一摇
        /// </summary>
        Shake,/// <summary>
              /// 文件回执
              /// </summary>
        FileReceipt,/// <summary>
                    /// 协同文件
                    /// </summary>
        OnLineFile,/// <summary>
                   /// 视频会议
                   /// </summary>
        VideoMeeting,


    }
}
