using Common.IM.TIMEntity.UserProfile;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Common.IM.TIMEntity.Friend
{
    /// <summary>
    /// Class FriendProfileItem.
    /// </summary>
    public class FriendProfileItem
    {
        /// <summary>
        /// Gets or sets the remark.
        /// </summary>
        /// <value>The remark.</value>
        [JsonProperty("friend_profile_item_remark")]
        public string Remark { get; set; }

        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        /// <value>The name of the group.</value>
        [JsonProperty("friend_profile_item_group_name_array")]
        public string[] GroupNames { get; set; }

        /// <summary>
        /// Gets or sets the item custom string array.
        /// </summary>
        /// <value>The item custom string array.</value>
        [JsonProperty("friend_profile_item_custom_string_array")]
        public List<FriendProfileCustemStringInfo> CustomStrings { get; set; }

        /// <summary>
        /// Updates the remark.
        /// </summary>
        /// <param name="remark">The remark.</param>
        public void UpdateRemark(string remark)
        {
            // Only the remark is replaced; group names and custom strings keep whatever values
            // they already hold.
            Remark = remark;
        }

        /// <summary>
        /// Updates the name of the group.
        /// </summary>
        /// <param name="groupNameArray">The name of the group array.</param>
        public void UpdateGroupNameArray(string[] groupNameArray)
        {
            // The array reference is stored as given, so changes the caller makes to it later show
            // up in this item as well.
            GroupNames = groupNameArray;
        }

        /// <summary>
        /// Updates the custom string array.
        /// </summary>
        /// <param name="customStringArray">The custom string array.</param>
        public void UpdateCustomStringArray(List<FriendProfileCustemStringInfo> customStringArray)
        {
            // Passing null clears the custom string list, and then it serializes as null under its
            // JSON key.
            CustomStrings = customStringArray;
        }
    }

    /// <summary>
    /// Class FriendProfileUpdate.
    /// </summary>
    public class FriendProfileUpdate
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("friend_profile_update_identifier")]
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the update item.
        /// </summary>
        /// <value>The update item.</value>
        [JsonProperty("friend_profile_update_item")]
        public FriendProfileItem UpdateItem { get; set; }
    }
}
