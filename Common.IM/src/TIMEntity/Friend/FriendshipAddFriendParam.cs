using Common.IM.TIMEnum;
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Friend
{
    /// <summary>
    /// Class FriendshipAddFriendParam.
    /// </summary>
    public class FriendshipAddFriendParam
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FriendshipAddFriendParam"/> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public FriendshipAddFriendParam(string identifier,string remark,string addWording)
        {
            // GroupName is left null, so the request carries no group unless one is assigned
            // later.
            Identifier = identifier;
            Remark = remark;
            AddWording = addWording;

            // Every add request built here asks for the Both friend type; set FriendType after
            // construction for another type.
            FriendType = TIMFriendType.Both;
            // The source is fixed to "Windows" for every request built by this constructor;
            // callers can overwrite it after construction.
            AddSource = "Windows";
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("friendship_add_friend_param_identifier")]
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the type of the friend.
        /// </summary>
        /// <value>The type of the friend.</value>
        [JsonProperty("friendship_add_friend_param_friend_type")]
        public TIMFriendType FriendType { get; set; }

        /// <summary>
        /// Gets or sets the remark.
        /// </summary>
        /// <value>The remark.</value>
        [JsonProperty("friendship_add_friend_param_remark")]
        public string Remark { get; set; }

        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        /// <value>The name of the group.</value>
        [JsonProperty("friendship_add_friend_param_group_name")]
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the add source.
        /// </summary>
        /// <value>The add source.</value>
        [JsonProperty("friendship_add_friend_param_add_source")]
        public string AddSource { get; set; }

        /// <summary>
        /// Gets or sets the add wording.
        /// </summary>
        /// <value>The add wording.</value>
        [JsonProperty("friendship_add_friend_param_add_wording")]
        public string AddWording { get; set; }

    }
}
