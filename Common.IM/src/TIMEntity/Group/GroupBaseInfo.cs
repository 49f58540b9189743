/*
 * Maps the base part of a group record from JSON keys prefixed group_base_info_ onto properties;
 * GroupDetailInfo inherits this class, so every detail object carries these fields too.
 */
using Common.IM.TIMEnum;
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Group
{
    public class GroupBaseInfo
    {
        /// <summary>
        /// 群ID
        /// </summary>
        [JsonProperty("group_base_info_group_id")]
       
        public string BaseGroupId { get; set; }

        /// <summary>
        /// 群名称
        /// </summary>

        [JsonProperty("group_base_info_group_name")]
        public string BaseGroupName { get; set; }

        [JsonProperty("group_base_info_group_type")]
        public TIMGroupType BaseGroupType { get; set; }

        [JsonProperty("group_base_info_face_url")]
     
        public string BaseFaceUrl { get; set; }

        [JsonProperty("group_base_info_info_seq")]
        public uint BaseInfoSeq { get; set; }

        [JsonProperty("group_base_info_lastest_seq")]

        public uint LastestSeq { get; set; }

        /// <summary>
        /// The read sequence is a long while the other sequence fields here are uint, so comparing
        /// it with LastestSeq mixes the two widths.
        /// </summary>
        [JsonProperty("group_base_info_readed_seq")]
        public long ReadedSeq { get; set; }

        [JsonProperty("group_base_info_msg_flag")]
   
        public uint MsgFlag { get; set; }

        [JsonProperty("group_base_info_is_shutup_all")]
   
        public bool BaseIsShutupAll { get; set; }

        /// <summary>
        /// Nested record of the current user's own standing in the group; GroupDetailInfo.ToString
        /// reads Role and UnreadNum from it.
        /// </summary>
        [JsonProperty("group_base_info_self_info")]
      
        public GroupSelfInfo SelfInfo { get; set; }
    }
}
