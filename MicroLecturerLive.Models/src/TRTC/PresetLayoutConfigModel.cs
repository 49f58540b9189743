/*
 * Position, size, layer and render settings for one user's stream in a preset layout.
 */
namespace MicroLecturerLive.Models.TRTC
{
    public class PresetLayoutConfigModel
    {
        public string UserId { get; set; }
        public int StreamType { get; set; }
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        public int LocationX { get; set; }
        public int LocationY { get; set; }
        public int ZOrder { get; set; }
        public int MixInputType { get; set; }
        /// <summary>
        /// RenderMode starts at 1 on each instance; every other int starts at 0.
        /// </summary>
        public int RenderMode { get; set; } = 1;
        public int PlaceImageId { get; set; }
    }
}
