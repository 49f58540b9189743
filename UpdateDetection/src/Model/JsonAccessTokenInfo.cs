using System.Runtime.Serialization;

namespace UpdateDetection.Model
{
    /// <summary>
    /// 访问令牌
    /// </summary>
    [DataContract]
    internal class JsonAccessTokenInfo
    {
        /// <summary>
        /// 令牌值
        /// </summary>
        [DataMember(Name = "access_token")]
        public string TokenValue { get; set; }

        /// <summary>
        /// 令牌类型
        /// </summary>
        [DataMember(Name = "token_type")]
        public string TokenType { get; set; }

        /// <summary>
        /// 过期时间
        /// </summary>
        [DataMember(Name = "expires_in")]
        public string Expires { get; set; }

        /// <summary>
        /// 账户范围
        /// </summary>
        [DataMember(Name = "scope")]
        public string Scope { get; set; }
    }
}
