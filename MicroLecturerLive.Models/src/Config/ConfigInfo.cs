/*
 * Holds the app's settings: service and H5 addresses, a debug port, the environment flag, a live
 * start timeout and several directory paths. LiveTimeout is computed as 3 * 60 * 1000 = 180000,
 * which is three minutes in milliseconds. Most properties carry a camelCase Description that
 * equals their own name.
 */
using MicroLecturerLive.Models.Live;
using System.ComponentModel;
using MicroLecturerLive.Models.Converter;
using Newtonsoft.Json;
#pragma warning disable CS1591

namespace MicroLecturerLive.Models.Config
{
    public class ConfigInfo
    {
        /// <summary>
        /// ServiceUrl and H5Url have no Description attribute, unlike the other properties.
        /// </summary>
        public string ServiceUrl { get; set; }

        public string H5Url { get; set; }

        /// <summary>
        /// 本地调试用
        /// </summary>
        [Description("cefsharpDebugPort")]
        public int CefsharpDebugPort { get; set; }

        /// <summary>
        /// 是否Live环境 true生产环境  false家长会环境
        /// </summary>
        [Description("isLive")]
        public bool IsLive { get; set; }

        /// <summary>
        /// 直播有手机端发起直播  电脑端发起直播超时时间
        /// 从开始加入群组到收到自己进入讨论组的时间
        /// 三分钟
        /// </summary>
        public long LiveTimeout { get; set; } = 3 * 60 * 1000;

        [Description("ffmpegDir")]
        public string FfmpegDir { get; set; }

        [Description("resourcesUploadDir")]
        public string ResourcesUploadDir { get; set; }

        [Description("microLecturerDir")]
        public string MicroLecturerDir { get; set; }

        /// <summary>
        /// vc2015运行库路径
        /// </summary>
        [Description("vc2015Dir")]
        public string Vc2015Dir { get; set; }
    }
}
