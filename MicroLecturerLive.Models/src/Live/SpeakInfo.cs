using Newtonsoft.Json;

namespace MicroLecturerLive.Models.Live
{
    /// <summary>
    /// One speaker slot in the group custom data. CustomKey holds one of the LiveGroupCustomInfo
    /// key constants.
    /// </summary>
    public class SpeakInfo
    {
        /// <summary>
        /// TRTCMain, TRTCTwo, TRTCThree
        /// </summary>
        public string CustomKey { get; set; }
        /// <summary>
        /// 腾讯IMId
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 是否是主讲人
        /// </summary>
        public bool IsPresenter { get; set; }
        /// <summary>
        /// 是否开启摄像头
        /// </summary>
        public bool IsOpenCamera { get; set; }
        /// <summary>
        /// 是否开启麦克风
        /// </summary>
        public bool IsOpenMicrophone { get; set; }
    }
}
