/*
 * Message sent when joining a group: the group id and the text of the platform that acted, with a
 * typed view of that platform.
 */
using Common.CommonLibrary.Extensions;
using Common.IM.Enums;
using MicroLecturerLive.Models.Enums;
using Newtonsoft.Json;

namespace MicroLecturerLive.Models.Live
{
    /// <summary>
    /// 进入群组系统消息
    /// err 接口 https://cloud.tencent.com/document/product/269/38386
    /// normal 消息详情 https://cloud.tencent.com/document/product/269/38390
    /// </summary>
    public class JoinGroupSystemMessage
    {
        [JsonProperty("groupId")]
        public string GroupId { get; set; }

        /// <summary>
        /// Parses OptPlatform again on every read with the ToEnum extension. Being get-only, it is
        /// written when serialized but never read back.
        /// </summary>
        public PlatformType? OptPlatformType
        {
            get
            {
                return OptPlatform.ToEnum<PlatformType>();
            }
        }

        [JsonProperty("optPlatform")]
        public string OptPlatform { get;set; }
    }
}
