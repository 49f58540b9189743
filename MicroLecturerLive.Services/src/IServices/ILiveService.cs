using Common.IM.Enums;
using MicroLecturerLive.Models.LikeLiveUpload;
using MicroLecturerLive.Models.Live;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MicroLecturerLive.IServices
{
    /// <summary>
    /// 直播接口服务
    /// </summary>
    public interface ILiveService
    {
        /// <summary>
        /// 获取直播详情
        /// </summary>
        Task<LiveInfo> GetLiveInfo(string id);

        /// <summary>
        /// 获取直播的全部参与人员
        /// </summary>
        Task<List<LiveUserInfo>> GetLiveUserList(string liveId, string userId);

        /// <summary>
        /// 开始直播
        /// </summary>
        Task<bool> StartLive(string id);

        /// <summary>
        /// 结束直播
        /// </summary>
        Task<bool> StopLive(string id);

        /// <summary>
        /// 上报学习记录
        /// </summary>
        Task<bool> UpdateStudyRecord(StudentStudyRecord studentStudy);

        /// <summary>
        /// 登记直播回放视频
        /// </summary>
        Task<bool> UploadLiveVideo(LiveVideoUploadInfo info);

        /// <summary>
        /// 直播是否已审核
        /// </summary>
        Task<bool> GetIsAudit(string liveId);

        /// <summary>
        /// 获取用户登录IM的平台
        /// </summary>
        Task<PlatformType?> GetUserPlatformType(string groupId, string imId);
    }
}
