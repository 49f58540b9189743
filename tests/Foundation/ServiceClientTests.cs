/*
 * Checks DefaultServiceClient against a local TestServer. The server records each request and
 * answers with the status and body returned by its lambda. Client sets the base address and then
 * the token before any call. The tests cover query and header building, a single retry after an
 * invalid_token 401, the mapping of failures to status -1 without exceptions, and
 * SystemTimeService, which asks the server once and then adds elapsed time.
 */
using System.Collections;
using Common.Model.JsonBase;
using Common.ServiceWeb;
using Xunit;

namespace MicroLecturer.Tests.Foundation
{
    public class ServiceClientTests
    {
        /// <summary>
        /// A null token is passed on as is; the noToken case relies on this.
        /// </summary>
        private static DefaultServiceClient Client(string address, string token = "tk")
        {
            var client = new DefaultServiceClient();
            client.SetAddress(address);
            client.InitToken("u1", token);
            return client;
        }

        [Fact]
        public async Task Get_SendsTokenAndMapsReply()
        {
            using var server = new TestServer((req, body) => (200, "{\"code\":200,\"msg\":\"ok\",\"result\":\"abc\"}"));
            // Parameter values are URL-encoded, so the space in "7 8" arrives as '+'.
            var result = await Client(server.Address).Get<JsonResponseResultBase<string>>("api/item", new Hashtable { { "id", "7 8" } });

            Assert.Equal(ResponseStatus.Success, result.Status);
            Assert.Equal("abc", result.Result);
            var request = Assert.Single(server.Requests);
            Assert.StartsWith("/api/item?", request.Url);
            Assert.Contains("version=V1.0", request.Url);
            // The token travels twice: once as access_token in the query and once as the
            // Authorization header.
            Assert.Contains("access_token=tk", request.Url);
            Assert.Contains("id=7+8", request.Url);
            Assert.Equal("tk", request.Authorization);
        }

        [Fact]
        public async Task PostJson_SendsBodyAndRetriesOnceOnInvalidToken()
        {
            var calls = 0;
            // The first call answers 401 with an invalid_token body and later calls answer 200.
            // The client repeats the request once and returns the second reply.
            using var server = new TestServer((req, body) => ++calls == 1
                ? (401, "{\"invalid_token\":\"error\",\"msg\":\"expired\"}")
                : (200, "{\"code\":200,\"msg\":\"ok\",\"result\":\"done\"}"));
            var result = await Client(server.Address).PostJson<JsonResponseResultBase<string>>("api/save", "{\"a\":1}");

            Assert.Equal("done", result.Result);
            Assert.Equal(2, server.Requests.Count);
            // The repeated request carries the same Json body.
            Assert.All(server.Requests, r => Assert.Equal("{\"a\":1}", r.Body));
        }

        [Fact]
        public async Task Failures_GiveStatusMinusOneWithoutException()
        {
            // Paths containing auth get a 401 whose body has no invalid_token; every other path
            // gets 500.
            using var server = new TestServer((req, body) => (req.Url.AbsolutePath.Contains("auth") ? 401 : 500, "{\"x\":1}"));
            var serverError = await Client(server.Address).Post<JsonResponseBase>("api/fail");
            var otherUnauthorized = await Client(server.Address).Get<JsonResponseBase>("auth");
            var deadPort = await Client($"http://127.0.0.1:{TestServer.FreePort()}").Get<JsonResponseBase>("api");
            var noToken = await Client(server.Address, null).Get<JsonResponseBase>("api");

            Assert.Equal((ResponseStatus)(-1), serverError.Status);
            Assert.Equal("操作失败，请重试", serverError.Message);
            // A 401 without invalid_token is not retried and gives the message 无效请求.
            Assert.Equal("无效请求", otherUnauthorized.Message);
            Assert.Equal((ResponseStatus)(-1), deadPort.Status);
            Assert.Equal((ResponseStatus)(-1), noToken.Status);
            // Two requests: the 500 and the plain 401 each reach the server once. The dead port
            // never reaches it, and a null token stops the call before anything is sent.
            Assert.Equal(2, server.Requests.Count);
        }

        [Fact]
        public async Task SystemTime_FetchesOnceThenAddsElapsed_AndFallsBackToLocal()
        {
            // 2020-01-02 03:04:05 UTC in milliseconds, served as the string result.
            var stamp = new DateTimeOffset(2020, 1, 2, 3, 4, 5, TimeSpan.Zero).ToUnixTimeMilliseconds();
            using var server = new TestServer((req, body) => (200, $"{{\"code\":200,\"result\":\"{stamp}\"}}"));
            var service = new SystemTimeService(Client(server.Address));

            var first = await service.GetSystemDateTimeAsync();
            await Task.Delay(50);
            // The second call sends no request; it adds the time passed since the first answer, so
            // it is later than first.
            var second = await service.GetSystemDateTimeAsync();

            Assert.Equal(2020, first.Year);
            Assert.True(second > first);
            Assert.Single(server.Requests);
            Assert.Equal("/comms/serverCurrentTime", server.Requests[0].Url.Split('?')[0]);

            // An unreachable server makes the service fall back to the local clock, checked to
            // within one minute.
            var local = await new SystemTimeService(Client($"http://127.0.0.1:{TestServer.FreePort()}")).GetSystemDateTimeAsync();
            Assert.True(Math.Abs((local - DateTime.Now).TotalMinutes) < 1);
        }
    }
}
