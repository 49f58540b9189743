/*
 * Checks LiveService against a local TestServer. Each test builds the service on a client with a
 * fixed token, scripts replies by path or in sequence, then checks both the mapped result and the
 * requests that reached the server. The cases cover live info, paged attendee lists, start and
 * stop, study records, audit lookup and a platform lookup with a time limit. Most replies are HTTP
 * 200 and carry the outcome in the body's code field.
 */
using System.Collections.Generic;
using Common.IM.Enums;
using Common.ServiceWeb;
using MicroLecturerLive.Models.Live;
using MicroLecturerLive.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MicroLecturer.Tests.Live
{
    public class LiveServiceTests
    {
        private static LiveService Service(string address)
        {
            var client = new DefaultServiceClient();
            client.SetAddress(address);
            client.InitToken("u1", "tk");
            return new LiveService(client);
        }

        /// <summary>
        /// Each page reports three pages in all and two attendees whose IM ids carry the page
        /// number, e.g. page 1 gives im1a and im1b. The merged list therefore shows which pages
        /// were read and in what order.
        /// </summary>
        private static string Page(long page) =>
            $"{{\"code\":200,\"result\":{{\"totalPages\":3,\"content\":[{{\"tencentIMID\":\"im{page}a\"}},{{\"tencentIMID\":\"im{page}b\"}}]}}}}";

        [Fact]
        public async Task LiveInfo_AndAttendeePagesMergedInOrder()
        {
            using var server = new TestServer((req, body) => req.Url.AbsolutePath switch
            {
                "/live/liveinfo/L1" => (200, "{\"code\":200,\"result\":{\"id\":\"L1\",\"name\":\"课\",\"fromName\":\"org\",\"isDel\":true,\"liveStatus\":1}}"),
                var p when p.StartsWith("/live/about/list/") => (200, Page(long.Parse(p.Split('/')[4]))),
                _ => (404, "")
            });
            var service = Service(server.Address);

            var info = await service.GetLiveInfo("L1");
            var users = await service.GetLiveUserList("L1", "me");

            Assert.Equal(("课", "org", true), (info.Name, info.FromOrgName, info.IsDelete));
            Assert.Equal(new[] { "im0a", "im0b", "im1a", "im1b", "im2a", "im2b" }, users.Select(u => u.ImId));
            // The first request is the live info call; the rest are attendee pages.
            var pages = server.Requests.Skip(1).Select(r => r.Url).ToList();
            Assert.Equal(3, pages.Count);
            // Pages are numbered from 0, so the third request is page 2, with 500 attendees per
            // page.
            Assert.StartsWith("/live/about/list/2/500?", pages[2]);
            Assert.All(pages, u => Assert.Contains("liveId=L1", u));
            Assert.All(pages, u => Assert.Contains("imId=me", u));
        }

        [Fact]
        public async Task AttendeeList_IsNullWhenAnyPageFails()
        {
            using var server = new TestServer((req, body) =>
                req.Url.AbsolutePath.StartsWith("/live/about/list/1/") ? (200, "{\"code\":500,\"msg\":\"x\"}") : (200, Page(0)));

            Assert.Null(await Service(server.Address).GetLiveUserList("L1", "me"));
            // Only pages 0 and 1 are requested, although page 0 reported three pages: the list
            // stops at the failing page and never asks for page 2.
            Assert.Equal(2, server.Requests.Count);
        }

        [Fact]
        public async Task StartStop_TrueOnlyOnCode200()
        {
            // 0 is success for another service family, not for this one
            using var server = new TestServer((req, body) =>
                (200, req.Url.AbsolutePath == "/live/begin" ? "{\"code\":200}" : "{\"code\":0}"));
            var service = Service(server.Address);

            Assert.True(await service.StartLive("L1"));
            Assert.False(await service.StopLive("L1"));
            Assert.Contains("liveId=L1", server.Requests[0].Url);
            Assert.StartsWith("/live/finish?", server.Requests[1].Url);
            // Nothing listens on a port FreePort has just released, so the connection fails and
            // StartLive reports false rather than throwing.
            Assert.False(await Service($"http://127.0.0.1:{TestServer.FreePort()}/").StartLive("L1"));
        }

        [Fact]
        public async Task StudyRecord_PostedAsJsonWithFieldNames()
        {
            using var server = new TestServer((req, body) => (200, "{\"code\":200}"));
            var record = new StudentStudyRecord { Type = 2, DataId = "d", LastLevelId = "n", StartTime = 5, EndTime = 9, Operate = "op", First = true, Source = "pc" };

            Assert.True(await Service(server.Address).UpdateStudyRecord(record));

            var request = Assert.Single(server.Requests);
            Assert.Equal("POST", request.Method);
            Assert.StartsWith("/learning/record?", request.Url);
            var json = JObject.Parse(request.Body);
            // Both the property names and their order are checked, since Assert.Equal compares the
            // sequences item by item.
            Assert.Equal(new[] { "type", "dataId", "lastLevelId", "startTime", "endTime", "operate", "first", "source" },
                json.Properties().Select(p => p.Name));
            Assert.Equal(9, (int)json["endTime"]);
        }

        [Fact]
        public async Task Audit_TrueOnlyWhenTheServerListsAnAudit()
        {
            // Replies are dequeued one per request, so the three calls below see them in this
            // order.
            var replies = new Queue<string>(new[]
            {
                "{\"code\":200,\"result\":{\"totalElements\":1}}",
                "{\"code\":200,\"result\":{\"totalElements\":0}}",
                "{\"code\":403,\"msg\":\"no\"}"
            });
            using var server = new TestServer((req, body) => (200, replies.Dequeue()));
            var service = Service(server.Address);

            Assert.True(await service.GetIsAudit("L1"));
            Assert.False(await service.GetIsAudit("L1"));
            // A 403 code in the body counts as no audit, the same as an empty list.
            Assert.False(await service.GetIsAudit("L1"));
            Assert.StartsWith("/live/about/audit/list/0/10?", server.Requests[0].Url);
            Assert.Contains("liveId=L1", server.Requests[0].Url);
        }

        [Fact]
        public async Task PlatformLookup_GivesThePlatformOrNullWhenSlow()
        {
            using var server = new TestServer((req, body) =>
            {
                if (req.Url.AbsolutePath.EndsWith("/slow")) Thread.Sleep(1500);
                return (200, "{\"code\":200,\"result\":4}");
            });
            var service = Service(server.Address);
            await service.StartLive("warm-up"); // the lookup has 500 ms, so the first request's start-up cost is paid before

            // The reply result 4 maps to PlatformType.Windows.
            Assert.Equal(PlatformType.Windows, await service.GetUserPlatformType("@G1", "fast"));
            // Requests[0] is the warm-up call, so the lookup is Requests[1]; the group id and the
            // user id form its path.
            Assert.Equal("/timusergroupstate/@G1/fast", server.Requests[1].Url.Split('?')[0]);
            // The slow path sleeps 1500 ms, past the lookup's limit, so the result is null instead
            // of a platform.
            Assert.Null(await service.GetUserPlatformType("@G1", "slow"));
        }
    }
}
