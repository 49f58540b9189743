namespace Common.IM.Model
{
    /// <summary>
    /// Class ElemDownloadProgressInfo.
    /// </summary>
    public class ElemDownloadProgressInfo : AbstractProgressInfo
    {
        /// <inheritdoc />
        public ElemDownloadProgressInfo(uint curSize, uint totalSize) : base(curSize, totalSize)
        {
        }
    }
}
