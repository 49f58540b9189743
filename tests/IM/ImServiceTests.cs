/*
 * Checks two IM clients against a local TestServer. DefaultIMService calls the business backend
 * through a DefaultServiceClient and unwraps the code/msg/result envelope. TimRestService calls
 * the IM REST API with the app id and an admin signature in the query string. Each test scripts
 * the server by request path, runs the service, then checks both the mapped reply and the recorded
 * requests. Two further tests cover JSON round-trips of custom message payloads and of message
 * locators.
 */
using System.Configuration;
using Common.CommonLibrary.Extensions;
using Common.IM.Enums;
using Common.IM.Model;
using Common.IM.Service;
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEntity.Message.Elem;
using Common.IM.TIMEntity.SysMsg;
using Common.Model.JsonBase;
using Common.ServiceWeb;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MicroLecturer.Tests.IM
{
    public class ImServiceTests
    {
        /// <summary>
        /// The result text is spliced in raw, so callers must pass valid JSON; a plain string
        /// result needs its own quotes, as in "\"sig-t1\"".
        /// </summary>
        private static string Wrap(string result) => "{\"code\":200,\"msg\":\"\",\"result\":" + result + "}";

        [Fact]
        public async Task DefaultIMService_ReadsConfigSigClassificationsPagesAndSetsRead()
        {
            // Any path not listed gets the result "ok"; the two read calls below rely on this and
            // have no entries of their own.
            using var server = new TestServer((req, body) => (200, req.Url.AbsolutePath switch
            {
                "/tencent/config" => Wrap("{\"domain\":\"im.example\",\"sdkAppId\":1400000001,\"byPassLiveAppId\":3,\"mixedFlowAppId\":4}"),
                "/tencent/signature/t1" => Wrap("\"sig-t1\""),
                "/messages/classifications/IM" => Wrap("[{\"unReadMsgNum\":2,\"msgTypeNumber\":\"7\",\"msgTypeDesc\":\"直播\"}]"),
                "/messages/IM/7/2/10" => Wrap("{\"totalPages\":3,\"totalElements\":21,\"content\":[{\"id\":\"m1\",\"templateCode\":\"DELETE_LIVE\"," +
                                              "\"teachClientExOpConfig\":{\"customParam\":\"p\",\"text\":\"t\"}}]}"),
                _ => Wrap("\"ok\""),
            }));
            var client = new DefaultServiceClient();
            client.SetAddress(server.Address);
            // The second argument is the token: the last assertion expects "tk" in the
            // Authorization header of every request.
            client.InitToken("t1", "tk");
            var service = new DefaultIMService(client);

            var config = await service.GetConfigInfo();
            Assert.Equal(("im.example", 1400000001u, 3, 4), (config.Domain, config.SdkAppId, config.ByPassLiveAppId, config.MixedFlowAppId));
            Assert.Equal("sig-t1", await service.GetUserSign("t1"));
            var kind = Assert.Single(await service.GetSysClassifications());
            Assert.Equal((2, "直播"), (kind.UnReadMsgNum, kind.MsgTypeDesc));
            // Type "7" and page 2 only reach the paged route as /messages/IM/7/2/10, so the
            // service must add a page size of 10; any other size falls through to the "ok" reply
            // instead.
            var page = await service.GetSysMessagesBy("7", 2);
            var message = Assert.Single(page.Content);
            // Customparam is read from the nested teachClientExOpConfig.customParam, and the
            // template code text maps onto the SysMessageTemplateCode member of the same name.
            Assert.Equal((21L, SysMessageTemplateCode.DELETE_LIVE, "p"), (page.TotalElements, message.TemplateCode, message.Customparam));
            Assert.Equal(ResponseStatus.Success, (await service.SetSysMessagesReadedBy("m1")).Status);
            Assert.Equal("ok", (await service.SetSysMessagesReadedByType("7")).Result);

            Assert.Contains(server.Requests, r => r.Method == "POST" && r.Url == "/messages/read/m1");
            Assert.Contains(server.Requests, r => r.Method == "POST" && r.Url == "/messages/read/IM/7");
            Assert.All(server.Requests, r => Assert.Equal("tk", r.Authorization));
        }

        [Fact]
        public async Task TimRestService_Querystate_SendsAdminSigAndAccounts_MapsReply()
        {
            using var server = new TestServer((req, body) => (200,
                "{\"ActionStatus\":\"OK\",\"ErrorCode\":0,\"ErrorInfo\":\"\",\"QueryResult\":[{\"To_Account\":\"s1\",\"Status\":\"Online\"}]," +
                "\"ErrorList\":[{\"To_Account\":\"x9\",\"ErrorCode\":70107}]}"));
            // The service takes its base address from this app setting, so the setting is written
            // before the service is created and used.
            ConfigurationManager.AppSettings["timRestAddress"] = server.Address;
            var service = new TimRestService();
            // The arguments are the app id and the admin signature, which must appear verbatim in
            // the query string.
            service.Init("1400000001", "admin-sig");

            var result = await service.Querystate(new[] { "s1", "x9" });

            Assert.Equal(("OK", "s1", "Online"), (result.ActionStatus, result.QueryResult[0].To_Account, result.QueryResult[0].Status));
            Assert.Equal(("x9", 70107), (result.ErrorList[0].To_Account, result.ErrorList[0].ErrorCode));
            var request = Assert.Single(server.Requests);
            Assert.StartsWith("/v4/openim/querystate?", request.Url);
            Assert.Contains("usersig=admin-sig", request.Url);
            Assert.Contains("identifier=administrator", request.Url);
            Assert.Contains("sdkappid=1400000001", request.Url);
            // The accounts are sent as a JSON array in To_Account, in the order given.
            Assert.Equal(new[] { "s1", "x9" }, JObject.Parse(request.Body)["To_Account"].Values<string>());
        }

        [Fact]
        public async Task TimRestService_Querystate_WithoutToken_SignsForTheConfiguredAppId()
        {
            using var server = new TestServer((req, body) => (200, "{\"ActionStatus\":\"OK\"}"));
            ConfigurationManager.AppSettings["timRestAddress"] = server.Address;
            var service = new TimRestService();
            // With no signature given, the service signs by itself; the test checks only that the
            // signature it sends carries the configured app id.
            service.Init("1400000001", null);

            await service.Querystate(new[] { "s1" });

            // Address ends with '/', so the recorded path loses its leading slash before the two
            // are joined into an absolute URI for query parsing.
            var sig = System.Web.HttpUtility.ParseQueryString(new Uri(server.Address + Assert.Single(server.Requests).Url.TrimStart('/')).Query)["usersig"];
            // The signature is URL-safe base64, so '-' and '_' are mapped back and the text is
            // padded to a multiple of four. For example, a length of 10 gives (10 + 3) / 4 * 4 =
            // 12, which adds two '='.
            var json = Convert.FromBase64String(sig.Replace('-', '+').Replace('_', '/').PadRight((sig.Length + 3) / 4 * 4, '='));
            Assert.Equal(1400000001, (int)JObject.Parse(System.Text.Encoding.UTF8.GetString(json))["sdkappid"]);
        }

        [Fact]
        public void CustomPayloads_WriteAndReadTheTypeByItsWireText()
        {
            var elem = new CustomElem();
            // The body object is stored as JSON in Data, next to a dataType field whose wire text
            // comes from the enum member.
            elem.SetData(CustomDataType.Command, new { command = "END_LIVE" });
            Assert.Equal("server_command_message", (string)JObject.Parse(elem.Data)["dataType"]);

            // Serializing the whole Message and reading it back must restore the element as a
            // CustomElem, or the cast below throws.
            var back = new Message { Elems = new Elem[] { elem } }.JsonSerializeObject().JsonDeserializeObject<Message>();
            var data = ((CustomElem)back.Elems[0]).GetData();
            Assert.Equal(CustomDataType.Command, data.Type);
            Assert.Equal("END_LIVE", data.GetBody<JObject>()["command"].ToString());
            // A dataType with no matching member reads as a null Type instead of throwing.
            Assert.Null("{\"dataType\":\"no_such_type\"}".JsonDeserializeObject<CustomDataInfo>().Type);
        }

        [Fact]
        public void MsgLocator_ReadsTheConversationIdOfARevoke()
        {
            // The snake_case wire names map onto ConvId and Seq.
            var locators = "[{\"message_locator_conv_id\":\"t1\",\"message_locator_conv_type\":1,\"message_locator_seq\":5}]".JsonDeserializeObject<List<MsgLocator>>();
            Assert.Equal(("t1", 5L), (locators[0].ConvId, locators[0].Seq));
        }
    }
}
