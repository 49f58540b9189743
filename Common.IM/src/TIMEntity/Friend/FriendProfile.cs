using Common.IM.TIMEntity.UserProfile;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Common.IM.TIMEntity.Friend
{
    /// <summary>
    /// Class FriendProfile.
    /// </summary>
    public class FriendProfile
    {
        /// <summary>
        /// Gets or sets the add source.
        /// </summary>
        /// <value>The add source.</value>
        [JsonProperty("friend_profile_add_source")]
        public string AddSource { get; set; }
        /// <summary>
        /// Gets or sets the add time.
        /// </summary>
        /// <value>The add time.</value>
        [JsonProperty("friend_profile_add_time")]
        public int AddTime { get; set; }
        /// <summary>
        /// Gets or sets the add wording.
        /// </summary>
        /// <value>The add wording.</value>
        [JsonProperty("friend_profile_add_wording")]
        public string AddWording { get; set; }
        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        /// <value>The name of the group.</value>
        [JsonProperty("friend_profile_group_name_array")]
        public string[] GroupNames { get; set; }
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("friend_profile_identifier")]
        public string Identifier { get; set; }
        /// <summary>
        /// Gets or sets the remark.
        /// </summary>
        /// <value>The remark.</value>
        [JsonProperty("friend_profile_remark")]
        public string Remark { get; set; }

        /// <summary>
        /// Gets or sets the user profile.
        /// </summary>
        /// <value>The user profile.</value>
        [JsonProperty("friend_profile_user_profile")]
        public UserProfile.UserProfile UserProfile { get; set; }

        /// <summary>
        /// Gets or sets the item custom string array.
        /// </summary>
        /// <value>The item custom string array.</value>
        [JsonProperty("friend_profile_item_custom_string_array")]
        public List<FriendProfileCustemStringInfo> CustomStrings { get; set; }
    }
}
