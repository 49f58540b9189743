/*
 * Action message between users. "toId" and "msg" are left out of the JSON when null, while
 * "action" and "fromId" are always written.
 */
using Newtonsoft.Json;
using System;
using MicroLecturerLive.Models.Enums;

namespace MicroLecturerLive.Models.Live
{
    public class LiveDataInfo
    {
        [JsonProperty("action")]
        public LiveActionType Action { get; set; }

        [JsonProperty("toId",NullValueHandling =NullValueHandling.Ignore)]
        public string ToId { get; set; }

        [JsonProperty("fromId")]
        public string FromId { get; set; }

        [JsonProperty("msg",NullValueHandling =NullValueHandling.Ignore)]
        public string Message { get; set; }
    }
}
