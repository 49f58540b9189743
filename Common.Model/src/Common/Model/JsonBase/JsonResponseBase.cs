using Newtonsoft.Json;

namespace Common.Model.JsonBase
{
    /// <summary>
    /// 请求结果状态值
    /// </summary>
    public enum ResponseStatus
    {
        /// <summary>
        /// 请求失败
        /// </summary>
        Fail = 0,
        /// <summary>
        /// 请求成功
        /// </summary>
        Success = 200,
    }

    /// <summary>
    /// json 请求基础类
    /// </summary>
    public class JsonResponseBase
    {
        /// <summary>
        /// 异常提示信息
        /// </summary>
        [JsonProperty("msg")]
        public string Message { get; set; }

        /// <summary>
        /// 请求状态值
        /// </summary>
        [JsonProperty("code")]
        public ResponseStatus Status { get; set; }
    }

    /// <summary>
    /// json 请求基础类
    /// </summary>
    public class JsonResponseResultBase<T> : JsonResponseBase
    {
        /// <summary>
        /// 请求结果
        /// </summary>
        [JsonProperty("result")]
        public T Result { get; set; }
    }
}
