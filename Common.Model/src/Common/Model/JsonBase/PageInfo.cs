using Newtonsoft.Json;

namespace Common.Model.JsonBase
{
    /// <summary>
    /// 分页数据对象
    /// </summary>
    /// <typeparam name="T">分页数据类型</typeparam>
    public class PageInfo<T>
    {
        /// <summary>
        /// 总页数
        /// </summary>
        [JsonProperty("totalPages")]
        public long TotalPages { get; set; }

        /// <summary>
        /// 总记录
        /// </summary>
        [JsonProperty("totalElements")]
        public long TotalElements { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        [JsonProperty("content")]
        public T[] Content { get; set; }
    }
}
