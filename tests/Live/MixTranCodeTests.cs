/*
 * Checks MixTranCodeBuilder. Chained setters fill a mix request whose JSON is posted unchanged
 * when the mix starts, and the room id is then used to stop it. Two further tests check that
 * passing back the very list the builder already holds keeps all of its items.
 */
using Common.ServiceWeb;
using MicroLecturerLive.Models.TRTC;
using MicroLecturerLive.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MicroLecturer.Tests.Live
{
    public class MixTranCodeTests
    {
        [Fact]
        public async Task ChainedSetters_BuildTheRequestTheServerGets()
        {
            using var server = new TestServer((req, body) => (200,
                req.Url.AbsolutePath == "/live/about/start" ? "{\"code\":200,\"result\":\"task1\"}" : "{\"code\":200}"));
            var client = new DefaultServiceClient();
            client.SetAddress(server.Address);
            client.InitToken("u1", "tk");
            var builder = new MixTranCodeBuilder(client);

            // Each setter returns the builder so the calls chain, and BuildMcuRequest gathers the
            // values into one request.
            var request = builder
                .SetRoomId(() => 123456789L)
                .SetMixVideoUids(() => new List<string> { "t1", "s2" })
                .BuilderOutputParams(o => o.StreamId = "stream1")
                .BuilderLayoutParams(l => l.Template = 4)
                .BuilderPresetLayout(() => new List<PresetLayoutConfigModel> { new PresetLayoutConfigModel { UserId = "t1", ImageWidth = 640 } })
                .BuilderEncodeParams(e => e.VideoWidth = 1280)
                .BuildMcuRequest();
            // The request is serialized with the project's JSON helper, which gives the same form
            // expected on the wire below.
            var json = JObject.Parse(Common.CommonLibrary.Extensions.CommonExtensions.JsonSerializeObject(request));

            Assert.Equal(123456789L, (long)json["RoomId"]);
            Assert.Equal("stream1", (string)json["OutputParams"]["StreamId"]);
            Assert.Equal(4, (int)json["LayoutParams"]["Template"]);
            Assert.Equal(new[] { "t1", "s2" }, json["LayoutParams"]["MixVideoUids"].Values<string>());
            // The slot sets only UserId and ImageWidth, so RenderMode 1 is filled in without the
            // caller.
            Assert.Equal(1, (int)json["LayoutParams"]["PresetLayoutConfig"][0]["RenderMode"]);
            Assert.Equal(640, (int)json["LayoutParams"]["PresetLayoutConfig"][0]["ImageWidth"]);
            Assert.Equal(1280, (int)json["EncodeParams"]["VideoWidth"]);

            Assert.True(await builder.UpdateMixTranCode());
            Assert.False(await builder.StopMixTranCode()); // the reply carries no result

            Assert.Equal(("POST", "/live/about/start"), (server.Requests[0].Method, server.Requests[0].Url.Split('?')[0]));
            // The body posted to start the mix equals the built request's JSON, so the request is
            // sent unchanged.
            Assert.True(JToken.DeepEquals(json, JObject.Parse(server.Requests[0].Body)));
            Assert.StartsWith("/live/about/finish?", server.Requests[1].Url);
            // Stopping passes the room id in the query string.
            Assert.Contains("roomId=123456789", server.Requests[1].Url);
        }

        [Fact]
        public void SettingTheSameUidListAgain_KeepsItsUids()
        {
            var builder = new MixTranCodeBuilder();
            var uids = new List<string> { "t1" };
            builder.SetMixVideoUids(() => uids);
            // The list the builder received now holds t1 and s2.
            uids.Add("s2");

            // Setting the same list object again must leave both uids in place, even though the
            // argument and the builder's list are one object.
            var request = builder.SetMixVideoUids(() => uids).BuildMcuRequest();

            Assert.Equal(new[] { "t1", "s2" }, request.layoutParamsModel.MixVideoUids);
        }

        [Fact]
        public void SettingTheSameLayoutListAgain_KeepsItsSlots()
        {
            var builder = new MixTranCodeBuilder();
            var slots = new List<PresetLayoutConfigModel> { new PresetLayoutConfigModel { UserId = "t1" } };
            builder.BuilderPresetLayout(() => slots);
            slots.Add(new PresetLayoutConfigModel { UserId = "s2" });

            // As with the uids, handing back the same slot list must leave both slots in place.
            var request = builder.BuilderPresetLayout(() => slots).BuildMcuRequest();

            Assert.Equal(2, request.layoutParamsModel.PresetLayoutConfig.Count);
        }
    }
}
