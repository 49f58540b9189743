/*
 * Account data for a live participant, with identity tied to the IM id. Equals and GetHashCode
 * both use only ImId, so two instances with the same ImId count as one user in sets and
 * dictionaries, whatever their other fields. GetIMId returns the same ImId.
 */
using Common.Model.Login;
using MicroLecturerLive.Models.Enums;
using Newtonsoft.Json;
#pragma warning disable CS1591

namespace MicroLecturerLive.Models.Live
{
    /// <summary>
    /// 直播/课程使用的登陆账号信息
    /// </summary>
    public class LiveUserInfo : IGetIMId
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("userName")]
        public string UserName { get; set; }
        [JsonProperty("imagePath")]
        public string ImagePath { get; set; }
        [JsonProperty("workAddress")]
        public string WorkAddress { get; set; }
        [JsonProperty("userStatus")]
        public LiveUserOnlineStatus? OnlineStatus { get; set; }
        [JsonProperty("tencentIMID")]
        public string ImId { get; set; }
        /// <summary>
        /// 加入方式  不在Java接口字段范围内  导入数据库会报错
        /// </summary>
        [JsonProperty("joinWay")]
        public LiveJoinWay? JoinWay { get; set; }

        public override int GetHashCode()
        {
            // A null ImId hashes to 0, which stays consistent with Equals treating two null ImIds
            // as equal.
            return this.ImId?.GetHashCode() ?? 0;
        }

        public string GetIMId()
        {
            return ImId;
        }

        public override bool Equals(object obj)
        {// 判断两个用户是否为一个用户，直接用腾讯的Id判断
            if (obj == null)
            {
                return false;
            }
            // Any object that is not a LiveUserInfo becomes null here and compares unequal.
            LiveUserInfo other = obj as LiveUserInfo;
            if (other == null)
            {
                return false;
            }
            // String equality compares by value, so two users with a null ImId are equal.
            return ImId == other.ImId;
        }
    }
}
