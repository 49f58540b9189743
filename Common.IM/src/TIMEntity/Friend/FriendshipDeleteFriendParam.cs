using Common.IM.TIMEnum;
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Friend
{
    /// <summary>
    /// Class FriendshipDeleteFriendParam.
    /// </summary>
    public class FriendshipDeleteFriendParam
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FriendshipDeleteFriendParam"/> class.
        /// </summary>
        /// <param name="identifierArray">The identifier array.</param>
        public FriendshipDeleteFriendParam(string[] identifierArray)
        {
            // The array is kept by reference and sent as it stands; an empty array yields an empty
            // identifier list in the JSON.
            Identifiers = identifierArray;
            // Deletion always targets the Both friend type unless FriendType is changed
            // afterwards.
            FriendType = TIMFriendType.Both;
        }
        /// <summary>
        /// Gets or sets the type of the friend.
        /// </summary>
        /// <value>The type of the friend.</value>
        [JsonProperty("friendship_delete_friend_param_friend_type")]
        public TIMFriendType FriendType { get; set; }
        /// <summary>
        /// Gets or sets the identifier array.
        /// </summary>
        /// <value>The identifier array.</value>
        [JsonProperty("friendship_delete_friend_param_identifier_array")]
        public string[] Identifiers { get; set; }
    }
}
