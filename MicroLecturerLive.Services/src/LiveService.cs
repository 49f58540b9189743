/*
 * Wraps the live-course HTTP endpoints behind ILiveService, sending every request through the
 * injected AbstractServiceBase and unwrapping its JSON envelope. Query parameters travel in a
 * Hashtable, while request bodies go as serialized JSON. Most calls reduce the reply to a success
 * flag. GetLiveUserList walks the paged audience list, and GetUserPlatformType limits its lookup
 * to about half a second.
 */
using Common.ServiceWeb;
using MicroLecturerLive.IServices;
using Common.IM.Enums;
using Common.CommonLibrary.Extensions;
using Common.Model.JsonBase;
using MicroLecturerLive.Models.Live;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using MicroLecturerLive.Models.LikeLiveUpload;
using System;

namespace MicroLecturerLive.Services
{
    public class LiveService : ILiveService
    {
        private readonly AbstractServiceBase _serviceClient;

        public LiveService(AbstractServiceBase serviceClient)
        {
            _serviceClient = serviceClient;
        }

        public async Task<LiveInfo> GetLiveInfo(string id)
        {
            var urlStr = "live/liveinfo/" + id;

            var result = await _serviceClient.Get<JsonResponseResultBase<LiveInfo>>(urlStr, null, null);

            // The null-conditional covers only a null envelope. A failed status still returns
            // whatever Result the envelope holds.
            return result?.Result;
        }

        public async Task<List<LiveUserInfo>> GetLiveUserList(string liveId, string userId)
        {
            // Pages are zero-based and fetched 500 at a time. The list capacity of 501 is only a
            // starting size.
            var pageNumber = 0L;
            Hashtable request = new Hashtable(2);
            request["liveId"] = liveId;
            request["imId"] = userId;
            var result = new List<LiveUserInfo>(501);
            while (true)
            {
                var url = string.Format("live/about/list/{0}/{1}", pageNumber, 500L);
                JsonResponseResultBase<PageInfo<LiveUserInfo>> resultInfo =
                    await _serviceClient.Get<JsonResponseResultBase<PageInfo<LiveUserInfo>>>(url, request, null);

                // A failed page or a page without content throws away the pages already gathered
                // and returns null instead of a partial list.
                if (resultInfo.Status != ResponseStatus.Success)
                {
                    return null;
                }

                var pageInfo = resultInfo.Result;

                if (pageInfo?.Content == null)
                {
                    return null;
                }

                result.AddRange(pageInfo.Content);

                // Stops after the last page index, TotalPages - 1. With TotalPages 3, pages 0, 1
                // and 2 are fetched and the loop breaks when pageNumber is 2. With TotalPages 0 or
                // 1 it stops after page 0.
                if (pageInfo.TotalPages - 1 <= pageNumber)
                {
                    break;
                }

                pageNumber++;
            }

            return result;
        }

        public async Task<bool> StartLive(string id)
        {
            Hashtable request = new Hashtable(1);
            request["liveId"] = id;
            var urlStr = "live/begin";
            var result = await _serviceClient.Get<JsonResponseBase>(urlStr, request, null);
            return result.Status == ResponseStatus.Success;
        }

        public async Task<bool> StopLive(string id)
        {
            Hashtable request = new Hashtable(1);
            request["liveId"] = id;
            var urlStr = "live/finish";

            var result = await _serviceClient.Get<JsonResponseBase>(urlStr, request, null);
            return result.Status == ResponseStatus.Success;
        }

        public async Task<bool> UpdateStudyRecord(StudentStudyRecord studentStudy)
        {
            var urlStr = "learning/record";

            var requestStr = studentStudy.JsonSerializeObject();

            var result = await _serviceClient.PostJson<JsonResponseBase>(urlStr, requestStr, null, null);

            return result.Status == ResponseStatus.Success;
        }

        public async Task<bool> UploadLiveVideo(LiveVideoUploadInfo info)
        {
            var urlStr = "live/about/playback";
            var requestStr = info.JsonSerializeObject();
            var result = await _serviceClient.PostJson<JsonResponseBase>(urlStr, requestStr, null, null);
            return result.Status == ResponseStatus.Success;
        }

        public async Task<bool> GetIsAudit(string liveId)
        {
            // Only the first page of up to 10 items is requested. The answer rests on
            // TotalElements, the server's count of all matching items, and not on the page's
            // contents.
            var url = "live/about/audit/list/0/10";
            Hashtable request = new Hashtable(1) { { "liveId", liveId } };
            var result = await _serviceClient.Get<JsonResponseResultBase<PageInfo<object>>>(url, request, null);
            return result.Status == ResponseStatus.Success && result.Result.TotalElements > 0;
        }

        public Task<PlatformType?> GetUserPlatformType(string groupId, string imId)
        {
            // Runs the lookup on the thread pool so it can be raced against a 500 ms delay task
            // that yields null.
            var tPlatform = Task.Run(async () =>
            {
                var urlStr = "timusergroupstate/" + groupId + "/" + imId;

                var result = await _serviceClient.Get<JsonResponseResultBase<PlatformType?>>(urlStr, null, null);
                return result.Result;
            });

            var tNull = Task.Run<PlatformType?>(async () =>
            {
                await Task.Delay(500);
                return null;
            });

            // Blocks the calling thread until either task finishes and returns the winner. A
            // slower lookup therefore yields null and keeps running unobserved, and a lookup that
            // faults first hands back a faulted task.
            return Task.WhenAny(tPlatform, tNull).Result;
        }
    }
}
