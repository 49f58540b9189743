/*
 * Business object for an upload, written as "id" for LiveId and "name" for Subject.
 */
using Newtonsoft.Json;

namespace MicroLecturerLive.Models.LikeLiveUpload
{
    public class LiveBusinessParam
    {
        [JsonProperty("id")]
        public string LiveId { get; set; }

        [JsonProperty("name")]
        public string Subject { get; set; }
    }
}
