/*
 * Defines the request and progress shapes for downloading a message element, serialized with
 * msg_download_elem_ keys. DownloadElemParam inherits the Url key, so one request object carries
 * five fields.
 */
using Common.IM.TIMEnum;
using Newtonsoft.Json;
using System;

namespace Common.IM.TIMEntity
{
    /// <summary>
    /// Base class holding only the URL.
    /// </summary>
    public class DownloadUrlParam
    {
        [JsonProperty("msg_download_elem_param_url")]
        public string Url { get; set; }
    }

    /// <summary>
    /// Adds the flag, type, id and business id to the inherited Url.
    /// </summary>
    public class DownloadElemParam : DownloadUrlParam
    {
        [JsonProperty("msg_download_elem_param_flag")]
        public int Flag { get; set; }

        [JsonProperty("msg_download_elem_param_type")]
        public TIMDownloadType Type { get; set; }

        [JsonProperty("msg_download_elem_param_id")]
        public string Id { get; set; }

        [JsonProperty("msg_download_elem_param_business_id")]
        public int BusinessId { get; set; }

        /// <summary>
        /// Needed so JSON deserialization can create an empty instance.
        /// </summary>
        public DownloadElemParam() { }

        /// <summary>
        /// Sets all five fields, including the inherited Url.
        /// </summary>
        public DownloadElemParam(int paramFlag, TIMDownloadType paramType, string id, int businessId, string paramUrl)
        {
            this.Flag = paramFlag;
            this.Type = paramType;
            this.Id = id;
            this.BusinessId = businessId;
            this.Url = paramUrl;
        }
    }

    /// <summary>
    /// Download progress as unsigned 32-bit current and total sizes.
    /// </summary>
    public class MsgDownloadElemResult
    {
        [JsonProperty("msg_download_elem_result_current_size")]
        public UInt32 CurrentSize { get; set; }

        [JsonProperty("msg_download_elem_result_total_size")]
        public UInt32 TotalSize { get; set; }
    }
}
