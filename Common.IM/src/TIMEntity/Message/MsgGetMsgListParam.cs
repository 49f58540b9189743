using Common.IM.TIMEnum;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Common.IM.TIMEntity.Message
{
    /// <summary>
    /// Paging request for message history. Count is serialized even when zero, and LastMsg is sent
    /// as null when unset, which the existing comment reads as starting from the newest message.
    /// </summary>
    public class MsgGetMsgListParam
    {
        /// <summary>
        /// 查询起始的参照消息，传 null 表示最新消息
        /// </summary>
        [JsonProperty("msg_getmsglist_param_last_msg")]
        public Message LastMsg{get;set;}

        /// <summary>
        /// 分页拉取的数量
        /// </summary>
        [JsonProperty("msg_getmsglist_param_count")]
        public int Count{get;set;}

        /// <summary>
        /// 漫游和本地的消息列表混合时设为 true，否则设为 false
        /// </summary>
        [JsonProperty("msg_getmsglist_param_is_remble")]
        public bool IsRemble{get;set;}

        /// <summary>
        /// 是否向前查询
        /// true：往前翻页查询更老的数据
        /// false：往后翻页查询更新的数据
        /// </summary>
        [JsonProperty("msg_getmsglist_param_is_forward")]
        public bool IsForward{get;set;}
    }
}
