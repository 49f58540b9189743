namespace UpdateDetection.Enum
{
    /// <summary>
    /// Status codes of the update service; the numeric values must match the service's JSON.
    /// </summary>
    internal enum JsonUpdateStatus
    {
        Success=0,
        Error=1,
        /// <summary>
        /// 不用更新
        /// </summary>
        NoRefresh=2,
        /// <summary>
        /// Redis服务错误
        /// </summary>
        RedisError = 3,
        /// <summary>
        /// 版本不存在
        /// </summary>
        VersionUnExists = 4,
        /// <summary>
        /// 版本大于请求版本
        /// </summary>
        VersionHigh = 5,
        /// <summary>
        /// 依赖版本
        /// </summary>
        DependError = 6,
    }
}
