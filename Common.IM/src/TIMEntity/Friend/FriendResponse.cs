using Common.IM.TIMEnum;
using Newtonsoft.Json;
using System;

namespace Common.IM.TIMEntity.Friend
{
    /// <summary>
    /// Class FriendResponse.
    /// </summary>
    public class FriendResponse
    {
        /// <inheritdoc />
        public FriendResponse(string identifier, TIMFriendResponseAction responseAction, string remark)
        {
            // GroupName is not set here, so it stays null unless the caller assigns it after
            // construction.
            Identifier = identifier;
            // The action is serialized as a TIMFriendResponseAction value under the
            // friend_respone_action key.
            Action = responseAction;
            Remark = remark;
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("friend_respone_identifier")]
        public string Identifier { get; set; }
        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>The action.</value>
        [JsonProperty("friend_respone_action")]
        public TIMFriendResponseAction Action { get; set; }
        /// <summary>
        /// Gets or sets the remark.
        /// </summary>
        /// <value>The remark.</value>
        [JsonProperty("friend_respone_remark")]
        public string Remark { get; set; }
        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        /// <value>The name of the group.</value>
        [JsonProperty("friend_respone_group_name")]
        public string GroupName { get; set; }
    }
}
