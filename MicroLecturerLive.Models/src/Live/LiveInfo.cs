using MicroLecturerLive.Models.Enums;
using Newtonsoft.Json;
using System;
#pragma warning disable CS1591

namespace MicroLecturerLive.Models.Live
{
    /// <summary>
    /// 直播/课程详情
    /// </summary>
    public class LiveInfo
    {
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// 播放时长(单位：秒)-自动生成
        /// </summary>
        [JsonProperty("duration")]
        public long Duration { get; set; }
        /// <summary>
        /// 授课类型
        /// </summary>
        [JsonProperty("liveType")]
        public LiveType LiveType { get; set; }
        /// <summary>
        /// 授课方式(公开、非公开、线下等)
        /// </summary>
        [JsonProperty("liveWay")]
        public LiveWay? LiveWay { get; set; }
        /// <summary>
        /// 授课性质(免费、收费)
        /// </summary>
        [JsonProperty("liveNature")]
        public LiveNature LiveNature { get; set; }
        /// <summary>
        /// 状态：1、进行中，2、未开始，3、控制台终止，4、已结束
        /// </summary>
        [JsonProperty("liveStatus")]
        public LiveStatusEnum LiveStatus { get; set; }
        /// <summary>
        /// 发起人机构名称
        /// 前段自己去拿
        /// </summary>
        [JsonProperty("fromName")]
        public string FromOrgName { get; set; }
        /// <summary>
        /// 发起人机构Id
        /// </summary>
        [JsonProperty("fromOrgId")]
        public string FromOrgId { get; set; }
        /// <summary>
        /// 老师用户名
        /// </summary>
        [JsonProperty("teacherUserName")]
        public string TeacherUserName { get; set; }
        /// <summary>
        /// 老师用户Id
        /// </summary>
        [JsonProperty("teacherUserId")]
        public string TeacherUserId { get; set; }
        /// <summary>
        /// 老师用户信息
        /// </summary>
        [JsonProperty("teacherInfo")]
        public LiveUserInfo TeacherInfo { get; set; }
        /// <summary>
        /// 创建者姓名
        /// </summary>
        [JsonProperty("creatorName")]
        public string CreatorName { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty("createTime")]
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        [JsonProperty("startTime")]
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 最后修改人姓名
        /// </summary>
        [JsonProperty("updateUserName")]
        public string UpdateUserName { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        [JsonProperty("updateTime")]
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 加入方式，0邀请，1点击加入
        /// </summary>
        [JsonProperty("addType")]
        public AddUserType AddType { get; set; }
        /// <summary>
        /// 分享栏目,用`,`号链接方便统一查询
        /// </summary>
        [JsonProperty("catalogName")]
        public string CatalogName { get; set; }
        /// <summary>
        /// 直播/课程Id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// 封面URL
        /// </summary>
        [JsonProperty("coverUrl")]
        public string CoverUrl { get; set; }
        /// <summary>
        /// 参与者名称列表,用`,`号链接方便统一查询
        /// </summary>
        [JsonProperty("students")]
        public string Students { get; set; }
        /// <summary>
        /// 课程简介
        /// </summary>
        [JsonProperty("introduction")]
        public string Introduction { get; set; }
        /// <summary>
        /// 视频URL
        /// </summary>
        [JsonProperty("videoUrl")]
        public string VideoUrl { get; set; }
        /// <summary>
        /// 来源名称
        /// </summary>
        [JsonProperty("sourceName")]
        public string SourceName { get; set; }
        /// <summary>
        /// 费用
        /// </summary>
        [JsonProperty("liveFee")]
        public decimal? LiveFee { get; set; }
        /// <summary>
        /// 聊天室号码
        /// </summary>
        [JsonProperty("roomNumber")]
        public long? RoomNumber { get; set; }
        /// <summary>
        /// 群号码
        /// </summary>
        [JsonProperty("groupId")]
        public string GroupId { get; set; }
        /// <summary>
        /// 实际开始直播时间
        /// </summary>
        [JsonProperty("realStartTime")]
        public DateTime? RealStartTime { get; set; }
        /// <summary>
        /// 实际结束直播时间
        /// </summary>
        [JsonProperty("realEndTime")]
        public DateTime? RealEndTime { get; set; }
        /// <summary>
        /// 视频的时长
        /// </summary>
        [JsonProperty("videoDuration")]
        public long? VideoDuration { get; set; }
        /// <summary>
        /// 来源
        /// </summary>
        [JsonProperty("liveSource")]
        public int LiveSource { get; set; }
        /// <summary>
        /// 上次直播资源节点Id
        /// </summary>
        [JsonProperty("lastNodeId")]
        public string LastNodeId { get; set; }
        /// <summary>
        /// 课程Id
        /// </summary>
        [JsonProperty("courseId")]
        public string CourseId { get; set; }
        /// <summary>
        /// 是否已审核
        /// </summary>
        [JsonProperty("isAudit")]
        public bool? IsAudit { get; set; }
        /// <summary>
        /// 是否已删除
        /// </summary>
        [JsonProperty("isDel")]
        public bool? IsDelete { get; set; }
    }
}
