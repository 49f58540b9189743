/*
 * Mix layout settings sent as LayoutParams: a template number, the main video user and stream,
 * mixed user ids, and per-user preset positions.
 */
using System.Collections.Generic;

namespace MicroLecturerLive.Models.TRTC
{
    public class LayoutParamsModel
    {
        public int Template { get; set; }
        public string MainVideoUserId { get; set; }
        public int MainVideoStreamType { get; set; }
        public int MainVideoRightAlign { get; set; }
        public List<string> MixVideoUids { get; set; }
        public List<PresetLayoutConfigModel> PresetLayoutConfig { get; set; }
        public int PlaceHolderMode { get; set; }
    }
}
