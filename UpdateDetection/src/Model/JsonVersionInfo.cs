using System;
using System.Runtime.Serialization;

namespace UpdateDetection.Model
{
    /// <summary>
    /// 版本信息
    /// </summary>
    [DataContract]
    internal class JsonVersionInfo
    {
        /// <summary>
        /// 提示文字
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        [DataMember(Name = "status")]
        public int Status { get; set; }

        /// <summary>
        /// 结果
        /// </summary>
        [DataMember(Name = "result")]
        public string Version { get; set; }
    }
}
