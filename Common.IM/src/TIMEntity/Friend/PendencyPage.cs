using System.Collections.Generic;
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Friend
{
    /// <summary>
    /// Class PendencyPage.
    /// </summary>
    public class PendencyPage
    {
        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        /// <value>The start time.</value>
        [JsonProperty("pendency_page_start_time")]
        public long StartTime { get; set; }
        /// <summary>
        /// Gets or sets the unread number.
        /// </summary>
        /// <value>The unread number.</value>
        [JsonProperty("pendency_page_unread_num")]
        public int UnreadNum { get; set; }
        /// <summary>
        /// Gets or sets the current seq.
        /// </summary>
        /// <value>The current seq.</value>
        [JsonProperty("pendency_page_current_seq")]
        public int CurrentSeq { get; set; }
        /// <summary>
        /// Gets or sets the pendency infos.
        /// </summary>
        /// <value>The pendency infos.</value>
        [JsonProperty("pendency_page_pendency_info_array")]
        public List<FriendAddPendencyInfo> PendencyInfos { get; set; }
    }
}
