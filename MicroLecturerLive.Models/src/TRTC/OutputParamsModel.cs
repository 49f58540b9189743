/*
 * Output stream id and an integer PureAudioStream value for the mix.
 */
namespace MicroLecturerLive.Models.TRTC
{
    public class OutputParamsModel
    {
        public string StreamId { get; set; }
        public int PureAudioStream { get; set; }
    }
}
