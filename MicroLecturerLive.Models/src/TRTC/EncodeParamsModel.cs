/*
 * Audio and video encoding settings, nested as EncodeParams in McuRequestParaModel. No property
 * has a JsonProperty, so the names serialize unchanged.
 */
namespace MicroLecturerLive.Models.TRTC
{
    public class EncodeParamsModel
    {
        public long AudioSampleRate { get; set; }
        public int AudioBitrate { get; set; }
        public int AudioChannels { get; set; }
        public int VideoWidth { get; set; }
        public int VideoHeight { get; set; }
        public int VideoBitrate { get; set; }
        public int VideoFramerate { get; set; }
        public int VideoGop { get; set; }
        public int BackgroundImageId { get; set; }
        public int BackgroundColor { get; set; }
    }
}
