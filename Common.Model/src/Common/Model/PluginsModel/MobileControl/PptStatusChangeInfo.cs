namespace Common.Model.PluginsModel.MobileControl
{
    /// <summary>
    /// ppt 状态改变
    /// </summary>
    public struct PptStatusChangeInfo
    {
        /// <summary>
        /// 当前页
        /// </summary>
        public int CurPage { get; set; }

        /// <summary>
        /// 总页数
        /// </summary>
        public int TotalPage { get; set; }

        /// <summary>
        /// 是否打开
        /// </summary>
        public bool IsOpen { get; set; }

        /// <summary>
        /// 是否正在播放
        /// </summary>
        public bool IsPlay { get; set; }

        /// <summary>
        /// 路径
        /// </summary>
        public string PptFilePath { get; set; }
    }
}
