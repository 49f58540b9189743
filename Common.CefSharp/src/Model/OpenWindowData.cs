/*
 * Data for a window-opening request, read from JSON with camel-case names. Key goes through
 * EnumDescriptionConverter.
 */
using Common.CommonLibrary.Utils;
using Newtonsoft.Json;

namespace CommonLibrary.CefSharp.Model
{
    public class OpenWindowData
    {

        [JsonProperty("key"), JsonConverter(typeof(EnumDescriptionConverter))]
        public OpenWindowDataKey Key { get; set; }

        [JsonProperty("courseId")]
        public string CourseId { get; set; }

        [JsonProperty("chapterId")]
        public string ChapterId { get; set; }

        [JsonProperty("liveId")]
        public string LiveId { get; set; }

        /// <summary>
        /// The JSON field is "name", mapped to LiveName.
        /// </summary>
        [JsonProperty("name")]
        public string LiveName { get; set; }

        [JsonProperty("videoUrl")]
        public string VideoUrl { get; set; }
    }
}
