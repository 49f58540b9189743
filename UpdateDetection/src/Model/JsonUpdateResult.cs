/*
 * JSON reply of the update check: an envelope holding a message, a status and a result. The result
 * carries the newest version code, forced-update flag, attachment id, publish time, change note
 * and file size. DataMember names must match the JSON keys exactly, including
 * "newesProVersionCode", or the fields keep their defaults.
 */
using System.Runtime.Serialization;

namespace UpdateDetection.Model
{
    /// <summary>
    /// Status is read from the number in the JSON into JsonUpdateStatus. If "result" is absent,
    /// Result stays null.
    /// </summary>
    [DataContract]
    internal class JsonUpdateStatusInfo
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
        public UpdateDetection.Enum.JsonUpdateStatus Status { get; set; }

        /// <summary>
        /// 结果
        /// </summary>
        [DataMember(Name = "result")]
        public JsonUpdateResult Result { get; set; }
    }

    /// <summary>
    /// 更新结果
    /// </summary>
    [DataContract]
    internal class JsonUpdateResult
    {
        /// <summary>
        /// 最新版本编号
        /// </summary>
        [DataMember(Name = "newesProVersionCode")]
        public string NewesProVersionCode { get; set; }

        /// <summary>
        /// 是否强制升级
        /// </summary>
        [DataMember(Name = "isMustUpdate")]
        public bool IsMustUpdate { get; set; }

        /// <summary>
        /// 附件编号
        /// </summary>
        [DataMember(Name = "attachmentId")]
        public string AttachmentId { get; set; }

        /// <summary>
        /// 发布时间
        /// </summary>
        [DataMember(Name = "publishTime")]
        public string PublishTime { get; set; }

        /// <summary>
        /// 更新摘要
        /// </summary>
        [DataMember(Name = "changeNote")]
        public string ChangeNote { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        [DataMember(Name = "fileSize")]
        public long FileSize { get; set; }
    }
}
