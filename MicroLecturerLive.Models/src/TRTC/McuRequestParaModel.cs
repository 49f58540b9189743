/*
 * Top-level mix request carrying version, region, app and room ids plus three nested blocks.
 * JsonProperty renames the lowercase-named properties so the JSON keys are OutputParams,
 * LayoutParams and EncodeParams.
 */
using Newtonsoft.Json;
using System;

namespace MicroLecturerLive.Models.TRTC
{
    public class McuRequestParaModel
    {
        public string Version { get; set; }
        public string Region { get; set; }
        public long SdkAppId { get; set; }
        public long RoomId { get; set; }
        [JsonProperty("OutputParams")]
        public OutputParamsModel OutputParamsModel { get; set; }
        [JsonProperty("LayoutParams")]
        public LayoutParamsModel layoutParamsModel { get; set; }
        [JsonProperty("EncodeParams")]
        public EncodeParamsModel encodeParamsModel { get; set; }
    }
}
