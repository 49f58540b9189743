/*
 * Status change message for one live. Unlike the DateTime fields on LiveInfo, realStartTime and
 * realDuration are nullable longs, so they arrive as raw numbers. The lowercase names exist only
 * in C#; JsonProperty fixes the keys.
 */
using MicroLecturerLive.Models.Enums;
using Newtonsoft.Json;

namespace MicroLecturerLive.Models.Live
{
    /// <summary>
    /// 直播状态变化消息
    /// </summary>
    public class LiveStatusMsg
    {
        [JsonProperty("liveId")]
        public string LiveId { get; set; }

        [JsonProperty("liveStatus")]
        public LiveStatusEnum liveStatus { get; set; }

        [JsonProperty("realStartTime")]
        public long? realStartTime { get; set; }

        [JsonProperty("realDuration")]
        public long? realDuration { get; set; }
    }
}
