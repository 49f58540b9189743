using Common.IM.TIMEnum;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Common.IM.TIMEntity.Message
{
    /// <summary>
    /// 消息定位器
    /// </summary>
    public class MsgLocator
    {
        /// <summary>会话 ID</summary>
        [JsonProperty("message_locator_conv_id")]
        public string ConvId{get;set;}

        /// <summary>会话类型</summary>
        [JsonProperty("message_locator_conv_type")]
        public TIMConvType ConvType{get;set;}

        /// <summary>消息是否被撤回</summary>
        [JsonProperty("message_locator_is_revoked")]
        public bool IsRevoked{get;set;}

        /// <summary>消息发送时间戳（秒）</summary>
        [JsonProperty("message_locator_time")]
        public long Time{get;set;}

        /// <summary>消息序列号</summary>
        [JsonProperty("message_locator_seq")]
        public long Seq{get;set;}

        /// <summary>消息是否为自己发送</summary>
        [JsonProperty("message_locator_is_self")]
        public bool IsSelf{get;set;}

        /// <summary>消息随机数</summary>
        [JsonProperty("message_locator_rand")]
        public long Rand{get;set;}

        /// <summary>消息内存唯一 id</summary>
        [JsonProperty("message_locator_unique_id")]
        public long UniqueId{get;set;}
    }
}
