/*
 * Call signalling payload read and written by Json.NET under short snake-case keys; the action key
 * fills Call_Status, roomid is an int, and the version stays a string.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 视频请求，拒绝，接受
    /// </summary>
    public class CustomConsultationInfo
    {
        [JsonProperty("call_id")]
        public string Call_Id { get; set; }

        [JsonProperty("action")]
        public CallStatus Call_Status { get; set; }

        [JsonProperty("call_type")]
        public CallType Call_Type { get; set; }

        [JsonProperty("roomid")]
        public int Room_Id { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// 视频Id 数组
        /// </summary>
        [JsonProperty("videoid")]
        public string[] VideoId { get; set; }
    }
}
