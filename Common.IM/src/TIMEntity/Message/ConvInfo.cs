/*
 * Describes one conversation as it is exchanged in JSON, using snake-case keys with a conv_
 * prefix, and nests the conversation's last Message. Two properties, ReadedSeq and ConvName, are
 * marked JsonIgnore, so they exist only in memory and are never read from or written to the JSON.
 * ToString gives a one-line summary for logs.
 */
using Common.IM.TIMEnum;
using Newtonsoft.Json;
using System;

namespace Common.IM.TIMEntity.Message
{
    /// <summary>
    /// 会话信息定义
    /// </summary>
    public class ConvInfo
    {
        /// <summary>
        /// 会话ID
        /// </summary>
        [JsonProperty("conv_id")]
        public string Id { get; set; }

        /// <summary>
        /// 会话类型
        /// </summary>
        [JsonProperty("conv_type")]
        public TIMConvType Type { get; set; }

        /// <summary>
        /// 会话所属组
        /// </summary>
        [JsonProperty("conv_owner")]
        public string Owner { get; set; }

        /// <summary>
        /// 会话未读消息数量
        /// </summary>
        [JsonProperty("conv_unread_num")]
        public int UnreadNum { get; set; }

        /// <summary>
        /// 会话活跃时间, 用户自定义
        /// </summary>
        [JsonProperty("conv_active_time")]
        public long ActiveTime { get; set; }

        /// <summary>
        /// 是否有最后一条消息
        /// </summary>
        [JsonProperty("conv_is_has_lastmsg")]
        public bool IsHasLastMsg { get; set; }

        /// <summary>
        /// 会话最后一条消息
        /// </summary>
        [JsonProperty("conv_last_msg")]
        public Message LastMsg { get; set; }

        /// <summary>
        /// 是否有草稿
        /// </summary>
        [JsonProperty("conv_is_has_draft")]
        public bool IsHasDraft { get; set; }

        /// <summary>
        /// 会话草稿
        /// </summary>
        [JsonProperty("conv_draft")]
        public string Draft { get; set; }


        /// <summary>
        /// Because of JsonIgnore this value never comes from JSON: each new instance starts at
        /// long.MaxValue until code sets it.
        /// </summary>
        [JsonIgnore]
        public long ReadedSeq { get; set; } = long.MaxValue;


        /// <summary>
        /// 自定义名称
        /// </summary>
        [JsonIgnore]
        public string ConvName { get; set; }


        /// <summary>
        /// Omits Owner, the draft, ReadedSeq and ConvName; a null LastMsg prints as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"[ConvInfo]Id={this.Id},Type={this.Type},UnreadNum={this.UnreadNum},ActiveTime={this.ActiveTime},LastMsg={this.LastMsg?.ToString()}";
        }
    }
}
