using Common.IM.TIMEnum;
using Newtonsoft.Json;
using System;

namespace Common.IM.TIMEntity.Friend
{
    /// <summary>
    /// 好友请求数据结构
    /// </summary>
    public class FriendAddPendencyInfo
    {
        /// <summary>
        /// 好友请求类型状态
        /// 在发出的列表中标识的是     我申请加的好友  或者 解除好友时  对方删除了我
        /// 在收到的列表中标识的是      别人申请添加我   或者 解除好友时  我删除了对方 
        /// </summary>
        [JsonProperty("friend_add_pendency_info_type")]
        public TIMFriendPendencyType Type { get; set; }

        /// <summary>
        /// Keep this JSON key exactly as written. Newtonsoft maps it to the incoming field name, so
        /// any spelling change leaves Identifier unset.
        /// </summary>
        [JsonProperty("friend_add_pendency_info_idenitifer")]
        /// <summary>
        ///请求添加好友对端账户 标识，操作发起者(删除好友情况是对方还是自己，已经在Type中标记)
        /// </summary>
        public string Identifier { get; set; }

        [JsonProperty("friend_add_pendency_info_nick_name")]
        /// <summary>
        /// 请求添加好友对端账户昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// A long holds the timestamp whatever its width. It stays 0 when the field is missing.
        /// </summary>
        [JsonProperty("friend_add_pendency_info_add_time")]
        /// <summary>
        /// 请求添加好友发起时间 UTC 时间戳
        /// </summary>
        public long AddTime { get; set; }


        [JsonProperty("friend_add_pendency_info_add_source")]
        /// <summary>
        /// 好友来源描述
        /// </summary>
        public string AddSource { get; set; }

        [JsonProperty("friend_add_pendency_info_add_wording")]
        /// <summary>
        /// 请求添加好友附言
        /// </summary>
        public string AddWording { get; set; }
    }
}
