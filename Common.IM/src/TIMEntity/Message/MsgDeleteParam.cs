/*
 * Holds the arguments of a message delete request, which Newtonsoft.Json writes under
 * msg_delete_param_ keys: the message and the is_remble value.
 */
using Common.IM.TIMEnum;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Common.IM.TIMEntity.Message
{
    public class MsgDeleteParam
    {
        /// <summary>删除参数</summary>
        [JsonProperty("msg_delete_param_msg")]
        public Message Msg{get;set;}

        /// <summary>删除参数</summary>
        [JsonProperty("msg_delete_param_is_remble")]
        public string IsRemble{get;set;}
    }
}
