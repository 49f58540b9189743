/*
 * A speak-request timeout notice with Desc text and a Time count. With no JsonProperty names, the
 * JSON keys follow the property names.
 */
using GalaSoft.MvvmLight;
using MicroLecturerLive.Models.Enums;
using Newtonsoft.Json;

namespace MicroLecturerLive.Models.Live
{
    /// <summary>
    /// 申请发言超时消息
    /// </summary>
    public class ApplyTimeoutInfo
    {
        public string Desc { get; set; }
        public int Time { get; set; }
    }
}
