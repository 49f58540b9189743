/*
 * Answers ILiveService calls with fixed in-memory values and no network access. It returns a
 * canned live in running state, success for start, stop, upload and audit, and a null platform
 * type. GetLiveUserList and UpdateStudyRecord throw NotImplementedException, so code using this
 * class must not reach them.
 */
using MicroLecturerLive.IServices;
using Common.IM.Enums;
using Common.Model.JsonBase;
using MicroLecturerLive.Models.Enums;
using MicroLecturerLive.Models.Live;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MicroLecturerLive.Models.LikeLiveUpload;

namespace MicroLecturerLive.Services
{
    public class TestLiveService : ILiveService
    {
        public Task<LiveInfo> GetLiveInfo(string id)
        {
            // Each call builds a new LiveInfo whose Id echoes the argument. CreateTime is
            // DateTime.Now and StartTime is ten minutes later, so the timestamps differ from call
            // to call.
            return Task.FromResult(new LiveInfo
            {
                Id = id,
                Name = "测试直播",
                AddType = AddUserType.Follow,
                CatalogName = "",
                CoverUrl = "",
                CreateTime = DateTime.Now,
                CreatorName = "test02",
                Duration = 1000,
                FromOrgId = "",
                FromOrgName = "",
                TeacherUserId = "5e3acf83-6b1e-47ac-afa8-0ee565517a5d",
                TeacherUserName = "test02",
                StartTime = DateTime.Now.AddMinutes(10),
                LiveStatus = LiveStatusEnum.Running,
                LiveFee = 10,
                LiveNature = LiveNature.Free,
                LiveType = LiveType.Live,
                LiveWay = LiveWay.Public,
                RoomNumber = 113456789,
                GroupId = "@TGS#aWE4SAZGV",
            });
        }

        public Task<List<LiveUserInfo>> GetLiveUserList(string id, string userId)
        {
            throw new NotImplementedException();
        }

        public Task<bool> StartLive(string id)
        {
            return Task.FromResult(true);
        }

        public Task<bool> StopLive(string id)
        {
            return Task.FromResult(true);
        }

        public Task<bool> UpdateStudyRecord(StudentStudyRecord studentStudy)
        {
            throw new NotImplementedException();
        }

        public Task<bool> UploadLiveVideo(LiveVideoUploadInfo info)
        {
            return Task.FromResult(true);
        }

        public Task<bool> GetIsAudit(string liveId)
        {
            return Task.FromResult(true);
        }

        public Task<PlatformType?> GetUserPlatformType(string groupId, string imId)
        {
            // Null is the same value LiveService gives when its lookup takes longer than half a
            // second, so callers follow their unknown-platform path.
            return Task.FromResult((PlatformType?)null);
        }
    }
}
