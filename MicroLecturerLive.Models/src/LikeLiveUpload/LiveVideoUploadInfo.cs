/*
 * Basic data about an uploaded live video, with camelCase JSON keys. Duration and FileSize are
 * nullable, so null is allowed when they are absent. The same three media fields also appear on
 * UploadOption.
 */
using Newtonsoft.Json;

namespace MicroLecturerLive.Models.LikeLiveUpload
{
    /// <summary>
    /// 直播视频上传基本信息
    /// </summary>
    public class LiveVideoUploadInfo
    {
        [JsonProperty("liveId")]
        public string LiveId { get; set; }

        [JsonProperty("uploadUserId")]
        public string UploadUserId { get; set; }

        [JsonProperty("duration")]
        public decimal? Duration { get; set; }

        [JsonProperty("fileSize")]
        public long? FileSize { get; set; }

        [JsonProperty("convertFilePath")]
        public string ConvertFilePath { get; set; }
    }
}
