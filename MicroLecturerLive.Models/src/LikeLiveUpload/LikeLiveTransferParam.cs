/*
 * JSON message exchanged with the middleware, using camelCase keys. ParamType selects the request
 * kind, Key and Seq identify the message, and the payload travels as the string fields Options,
 * NotifyStr and FilePath.
 */
using Newtonsoft.Json;

namespace MicroLecturerLive.Models.LikeLiveUpload
{
    /// <summary>
    /// 中间件 传输消息
    /// </summary>
    public class LikeLiveTransferParam
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("seq")]
        public long Seq { get; set; }

        [JsonProperty("paramType")]
        public LiveLiveTransferParamType ParamType { get; set; }

        /// <summary>
        /// Options is a plain string, so any structured options must already be serialized to text.
        /// </summary>
        [JsonProperty("options")]
        public string Options { get; set; }

        [JsonProperty("notifyStr")]
        public string NotifyStr { get; set; }

        [JsonProperty("filePath")]
        public string FilePath { get; set; }
    }
}
