#region

using Common.IM.TIMEnum;
using Common.IM.TIMEntity.UserProfile;
using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 资料变更通知类型
    /// </summary>

    public class ProfileChangeElem : Common.IM.TIMEntity.Message.Elem.Elem
    {
        /// <summary>
        /// 资料变更通知类型
        /// </summary>

        public override TIMElemType Type { get; set; } = TIMElemType.ProfileChange;

        /// <summary>
        /// 资料变更类型
        /// </summary>
        
        [JsonProperty("profile_change_elem_change_type")]
        public TIMProfileChangeType ChangeType { get; set; }

        /// <summary>
        /// 帐号
        /// </summary>

        [JsonProperty("profile_change_elem_from_identifer")]
        public string FromIdentifer { get; set; }

        /// <summary>
        /// 资料变更项
        /// </summary>

        [JsonProperty("profile_change_elem_user_profile_item")]
        public UserProfileItem UserProfileItem { get; set; }
    }
}
