using Common.IM.TIMEnum;
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Friend
{
    /// <summary>
    /// Class FriendshipGetPendencyListParam.
    /// </summary>
    public class FriendshipGetPendencyListParam
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FriendshipGetPendencyListParam"/> class.
        /// </summary>
        /// <param name="seq">The seq.</param>
        /// <param name="tIMFriendPendency">The t im friend pendency.</param>
        public FriendshipGetPendencyListParam(int seq, TIMFriendPendencyType tIMFriendPendency)
        {
            // StartSeq is the paging cursor; StartTime is not set here and stays zero unless
            // assigned.
            StartSeq = seq;
            // LimitedSize keeps its initializer value of 15, so each page asks for at most 15
            // entries unless changed.
            Type = tIMFriendPendency;
        }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        [JsonProperty("friendship_get_pendency_list_param_type")]
        public TIMFriendPendencyType Type { get; set; }

        /// <summary>
        /// Gets or sets the start seq.
        /// </summary>
        /// <value>The start seq.</value>
        [JsonProperty("friendship_get_pendency_list_param_start_seq")]
        public int StartSeq { get; set; }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        /// <value>The start time.</value>
        [JsonProperty("friendship_get_pendency_list_param_start_time")]
        public int StartTime { get; set; }

        /// <summary>
        /// Gets or sets the size of the limited.
        /// </summary>
        /// <value>The size of the limited.</value>
        [JsonProperty("friendship_get_pendency_list_param_limited_size")]
        public int LimitedSize { get; set; } = 15;
    }
}
