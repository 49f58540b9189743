/*
 * Describes the current user's own standing in one group as a JSON-mapped data object: join time,
 * role, unread count and message-receive option.
 */
using Common.IM.TIMEnum;
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Group
{
    /// <summary>
    /// Role is kept as a raw uint while MsgFlag uses the TIMGroupReceiveMessageOpt enum, so only
    /// the receive option is typed.
    /// </summary>
    public class GroupSelfInfo
    {
        /// <summary>
        /// 加入时间
        /// </summary>
        [JsonProperty("group_self_info_join_time")]
        public uint JoinTime { get; set; }
        /// <summary>
        /// 角色
        /// </summary>
        [JsonProperty("group_self_info_role")]
        public uint Role { get; set; }

        /// <summary>
        /// 未读数 （暂不支持）
        /// </summary>
        [JsonProperty("group_self_info_unread_num")]
        public uint UnreadNum { get; set; }
        /// <summary>
        /// 消息接受选项
        /// </summary>
        [JsonProperty("group_self_info_msg_flag")]
        public TIMGroupReceiveMessageOpt MsgFlag { get; set; }
    }

}
