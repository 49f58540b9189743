/*
 * Upload parameters sent as JSON with camelCase keys. Business is typed as object, so any
 * serializable business class is written in full under "businessParams". The progress, duration,
 * size and converted path fields report the state of a transfer.
 */
using Common.CommonLibrary.Utils;
using Newtonsoft.Json;

namespace MicroLecturerLive.Models.LikeLiveUpload
{
    /// <summary>
    /// 上传参数
    /// </summary>
    public class UploadOption
    {
        [JsonProperty("fileBusinessCode")]
        public string FileBusinessCode { get; set; }

        /// <summary>
        /// 上传附带的业务对象，可以是任何可序列化为JSON形式的类
        /// </summary>
        [JsonProperty("businessParams")]
        public object Business { get; set; }

        /// <summary>
        /// Status is written and read through the EnumDescriptionConverter in scope from the
        /// imported Common.CommonLibrary.Utils namespace, not as a plain enum number.
        /// </summary>
        [JsonProperty("status")]
        [JsonConverter(typeof(EnumDescriptionConverter))]
        public TransferStatus Status { get; set; }

        /// <summary>
        /// Defaults to 2 on every new instance; it is nullable and can be set to null.
        /// </summary>
        [JsonProperty("userIdentity")]
        public byte? UserIdentity { get; set; } = 2;

        [JsonProperty("progress")]
        public int Progress { get; set; }

        [JsonProperty("duration")]
        public decimal? Duration { get; set; }

        [JsonProperty("fileSize")]
        public long? FileSize { get; set; }

        [JsonProperty("convertFilePath")]
        public string ConvertFilePath { get; set; }
    }
}
