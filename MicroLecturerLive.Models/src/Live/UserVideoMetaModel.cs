/*
 * Per-user video stream details: room, stream type, size, frame rate and camera and audio state.
 */
using ManageLiteAV;
using System;

namespace MicroLecturerLive.Models.Live
{
    public class UserVideoMetaModel
    {
        public string userId { get; set; }
        public UInt32 roomId { get; set; }
        public TRTCVideoStreamType streamType { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public UInt32 fps { get; set; }
        /// <summary>
        /// 摄像头是否开启
        /// </summary>
        public bool IsOpenCamera { get; set; }
        /// <summary>
        /// 麦克风是否开启
        /// </summary>
        public bool Audio { get; set; }

        public bool mainStream { get; set; }

        /// <summary>
        /// Sets an empty user id, the big stream type, and zero size and frame rate. roomId,
        /// IsOpenCamera and Audio keep their defaults of 0 and false.
        /// </summary>
        public UserVideoMetaModel()
        {
            userId = "";
            streamType = TRTCVideoStreamType.TRTCVideoStreamTypeBig;
            width = 0;
            height = 0;
            fps = 0;
            mainStream = false;
        }
    }
}
