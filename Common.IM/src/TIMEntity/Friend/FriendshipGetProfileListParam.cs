using Common.IM.TIMEnum;
using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Friend
{
    /// <summary>
    /// Struct FriendShipGetProfileListParam
    /// </summary>
    public struct FriendShipGetProfileListParam
    {
        /// <summary>
        /// Gets or sets the identifiers.
        /// </summary>
        /// <value>The identifiers.</value>
        [JsonProperty("friendship_getprofilelist_param_identifier_array")]
        public string[] Identifiers { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [force update].
        /// </summary>
        /// <value><c>true</c> if [force update]; otherwise, <c>false</c>.</value>
        [JsonProperty("friendship_getprofilelist_param_force_update")]
        public bool ForceUpdate { get; set; }
    }
}
