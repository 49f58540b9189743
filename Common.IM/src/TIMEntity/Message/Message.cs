using Common.IM.TIMEntity.Message.Elem;
using Common.IM.TIMEnum;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;

namespace Common.IM.TIMEntity.Message
{
    /// <summary>
    /// 消息定义
    /// </summary>
    public class Message
    {
        /// <summary>
        /// 消息元素数组
        /// </summary>
        [JsonProperty("message_elem_array")]
        public Elem.Elem[] Elems { get; set; }

        /// <summary>
        /// 会话ID
        /// </summary>
        [JsonProperty("message_conv_id")]
        public string ConvId { get; set; }

        /// <summary>
        /// 会话类型
        /// </summary>
        [JsonProperty("message_conv_type")]
        public TIMConvType ConvType { get; set; }

        /// <summary>
        /// 发送者Identifier
        /// </summary>
        [JsonProperty("message_sender")]
        public string Sender { get; set; }

        /// <summary>
        /// 消息优先级
        /// </summary>
        [JsonProperty("message_priority")]
        public TIMMsgPriority Priority { get; set; }

        /// <summary>
        /// 消息客户端时间
        /// </summary>
        [JsonProperty("message_client_time")]
        public long ClientTime { get; set; }

        /// <summary>
        /// 消息服务器端时间
        /// </summary>
        [JsonProperty("message_server_time")]
        public long ServerTime { get; set; }

        /// <summary>
        /// 是否是自己发送的
        /// </summary>
        [JsonProperty("message_is_from_self")]
        public bool IsFromSelf { get; set; }

        /// <summary>
        /// 消息来源平台
        /// </summary>
        [JsonProperty("message_platform")]
        public TIMPlatform Platform { get; set; }

        /// <summary>
        /// 消息是否已读
        /// </summary>
        [JsonProperty("message_is_read")]
        public bool IsRead { get; set; }

        /// <summary>
        /// 是否为 Timeline 在线消息（直接投递给在线用户），多终端都能收到。
        /// false ：存 Timeline
        /// true ：不存 Timeline
        /// </summary>
        [JsonProperty("message_is_online_msg")]
        public bool IsOnlineMsg { get; set; }

        /// <summary>
        /// 一对一会话内，对端用户是否已读 C2C 消息
        /// </summary>
        [JsonProperty("message_is_peer_read")]
        public bool IsPeerRead { get; set; }

        /// <summary>
        /// 消息状态
        /// </summary>
        [JsonProperty("message_status")]
        public TIMMsgStatus Status { get; set; }

        /// <summary>
        /// 消息的唯一标识
        /// 在客户端生成；
        /// 每一个 Message 对象创建之后，都会生成一个 unique id，SDK 在判重的时候需要 unique id 和 timestamp、seq、rand 一起构成唯一性判定。
        /// </summary>
        [JsonProperty("message_unique_id")]
        public Int64 UniqueId { get; set; }

        /// <summary>
        /// 消息的随机值 Rand
        /// </summary>
        [JsonProperty("message_rand")]
        public Int64 Rand { get; set; }

        /// <summary>
        /// 消息的存储序列号 seq
        /// </summary>
        [JsonProperty("message_seq")]
        public Int64 Seq { get; set; }


        /// <summary>
        /// 取回自定义消息默认信息
        /// </summary>
        [JsonProperty("message_custom_int")]
        public Int32 CustomInt { get; set; }

        /// <summary>
        /// 取回自定义消息默认信息
        /// </summary>
        [JsonProperty("message_custom_str")]
        public string CustomStr { get; set; }



        /// <summary>
        /// 发送方profile信息
        /// </summary>
        [JsonProperty("message_sender_profile")]
        public UserProfile.UserProfile SenderProfile { get; set; }

        [JsonProperty("message_sender_group_member_info")]
        public Group.GroupMemberInfo SenderGroupMemberInfo { get; set; }


        /// <summary>
        /// 离线推送配置
        /// </summary>
        [JsonProperty("message_offlie_push_config")]

        public Push.OfflinePushConfig OffliePushConfig { get; set; }

        /// <summary>
        /// Identity is conversation, server time, seq and sender; UniqueId, Rand, status and
        /// elements are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            Message msg = obj as Message;
            // Null and objects of other types are never equal.
            if (msg == null)
                return false;

            // Two messages from the same sender in one conversation with equal ServerTime and Seq
            // count as equal even when their contents differ.
            return this.ConvId == msg.ConvId && this.ServerTime == msg.ServerTime && this.Seq == msg.Seq && this.Sender == msg.Sender;
        }

        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();
            // The trailing comma stays even when Elems is null, for example
            // "...,IsOnlineMsg=False,".
            msg.Append($"[Message]ConvId={this.ConvId},convtype={this.ConvType},time={this.ServerTime},sender={this.Sender},seq={this.Seq},IsOnlineMsg={this.IsOnlineMsg},");
            if (this.Elems != null)
            {
                msg.Append($"len={this.Elems.Length}");
                // One elemType and Item pair is appended per element after the length, for example
                // "len=2,elemType=...,Item=...,elemType=...". A null entry in Elems makes this
                // throw.
                foreach (Elem.Elem elem in this.Elems)
                {
                    msg.Append($",elemType={elem.Type},Item={elem.ToString()}");
                }
            }
            return msg.ToString();
        }

        /// <summary>
        /// 复制此实例对象
        /// </summary>
        /// <returns>此实例的副本</returns>
        public Message Clone()
        {
            // Shallow copy: the Elems array, the profiles and the push config stay shared with the
            // original. Changing an element through the copy also changes it here; assigning a new
            // array to the copy does not.
            return (Message)this.MemberwiseClone();
        }
    }



    /// <summary>
    /// 消息回执
    /// </summary>
    public class MessageReceipt
    {
        /// <summary>
        /// 会话ID
        /// </summary>
        [JsonProperty("msg_receipt_conv_id")]

        public string ConvId { get; set; }


        /// <summary>
        /// 会话类型
        /// </summary>
        [JsonProperty("msg_receipt_conv_type")]

        public TIMConvType ConvType { get; set; }


        /// <summary>
        /// A receipt carries only the conversation and a time stamp, with no message id.
        /// </summary>
        [JsonProperty("msg_receipt_time_stamp")]
        public long TimeStamp { get; set; }
    }
}
