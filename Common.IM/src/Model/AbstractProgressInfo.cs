namespace Common.IM.Model
{
    /// <summary>
    /// Class AbstractProgressInfo.
    /// </summary>
    public abstract class AbstractProgressInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractProgressInfo" /> class.
        /// </summary>
        /// <param name="curSize">The current size.</param>
        /// <param name="totalSize">Size of the total.</param>
        public AbstractProgressInfo(uint curSize, uint totalSize)
        {
            // The uint arguments widen to long without loss, so sizes up to 4294967295 bytes are
            // kept exactly.
            CurSize = curSize;
            TotalSize = totalSize;
        }

        /// <summary>
        /// Gets the size of the current.
        /// </summary>
        /// <value>The size of the current.</value>
        public long CurSize { get; }

        /// <summary>
        /// Gets the size of the total.
        /// </summary>
        /// <value>The size of the total.</value>
        public long TotalSize { get; }
    }
}
