using Newtonsoft.Json;

namespace Common.ServiceWeb
{
    /// <summary>
    /// token的实体
    /// </summary>
    class TokenInfo
    {
        /// <summary>
        /// token信息
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

    }
}
