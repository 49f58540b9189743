using Common.IM.TIMEnum;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Common.IM.TIMEntity.Message
{
    /// <summary>
    /// 消息批量发送返回结果
    /// </summary>
    public class MsgBatchSendResult
    {
        /// <summary>单条发送结果关联的标识符</summary>
        [JsonProperty("msg_batch_send_result_identifier")]
        public string Identifier{get;set;}

        /// <summary>错误码</summary>
        [JsonProperty("msg_batch_send_result_code")]
        public string Code{get;set;}

        /// <summary>错误描述</summary>
        [JsonProperty("msg_batch_send_result_desc")]
        public string Desc{get;set;}

        /// <summary>消息本身</summary>
        [JsonProperty("msg_batch_send_result_msg")]
        public Message Msg{get;set;}
    }
}
