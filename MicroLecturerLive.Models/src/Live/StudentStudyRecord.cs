using Newtonsoft.Json;
using System;
#pragma warning disable CS1591

namespace MicroLecturerLive.Models.Live
{
    /// <summary>
    /// 学生学习记录
    /// </summary>
    public class StudentStudyRecord
    {
        /// <summary>
        /// 1：直播  2：资源  3：互动课程文件
        /// </summary>
        [JsonProperty("type")]
        public int Type { get; set; }

        /// <summary>
        /// 直播Id/资源Id/互动课程节点Id
        /// </summary>
        [JsonProperty("dataId")]
        public string DataId { get; set; }

        /// <summary>
        /// 互动课程文件时才有  填互动课程Id
        /// </summary>
        [JsonProperty("lastLevelId")]
        public string LastLevelId { get; set; }

        /// <summary>
        /// 开始时间,时间戳formSecond
        /// </summary>
        [JsonProperty("startTime")]
        public int StartTime { get; set; }

        /// <summary>
        /// 结束时间,时间戳
        /// </summary>
        [JsonProperty("endTime")]
        public int EndTime { get; set; }

        /// <summary>
        /// 操作
        /// </summary>
        [JsonProperty("operate")]
        public string Operate { get; set; }

        /// <summary>
        /// 是否第一次加入直播
        /// </summary>
        [JsonProperty("first")]
        public bool First { get; set; } = false;

        /// <summary>
        /// 请求来源 form_h5  form_local form_like_live_client
        /// </summary>
        [JsonProperty("source")]
        public string Source { get; set; }

    }
}
