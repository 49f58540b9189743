using Newtonsoft.Json;

namespace Common.IM.Model
{
    /// <summary>
    /// Class IMConfigInfo.
    /// </summary>
    public class IMConfigInfo
    {

        /// <summary>
        /// Gets or sets the domain.
        /// </summary>
        /// <value>The domain.</value>
        [JsonProperty("domain")]
        public string Domain { get; set; }


        /// <summary>
        /// 绕过直播的AppID.
        /// </summary>
        /// <value>The by pass live application identifier.</value>
        [JsonProperty("byPassLiveAppId")]
        public int ByPassLiveAppId { get; set; }

        /// <summary>
        /// Gets or sets the SDK application identifier.
        /// </summary>
        /// <value>The SDK application identifier.</value>
        [JsonProperty("sdkAppId")]
        public uint SdkAppId { get; set; }


        /// <summary>
        /// Gets or sets the混流的AppID.
        /// </summary>
        /// <value>The mixed flow application identifier.</value>
        [JsonProperty("mixedFlowAppId")]
        public int MixedFlowAppId { get; set; }


        /// <summary>
        /// Gets or sets the sign.
        /// </summary>
        /// <value>The sign.</value>
        [JsonIgnore]
        public string Sign { get; set; }
    }
}
