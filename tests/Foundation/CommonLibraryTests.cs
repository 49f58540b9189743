/*
 * Tests shared library helpers. Wire and Holder define a small enum whose Description texts serve
 * as its wire form. That mapping is checked through the string extensions and through
 * EnumDescriptionConverter in Json. The tests also cover millisecond and second timestamps, and
 * LoginInfo's login state, exit callback and events. The last test resolves a registration through
 * the Autofac ResolveScope extension.
 */
using System.ComponentModel;
using Autofac;
using Common.ServiceLocator;
using Common.CommonLibrary.Extensions;
using Common.CommonLibrary.Utils;
using Common.Model.Login;
using Newtonsoft.Json;
using Xunit;

namespace MicroLecturer.Tests.Foundation
{
    public class CommonLibraryTests
    {
        /// <summary>
        /// ToEnum matches and the converter writes the Description text, not the member name.
        /// </summary>
        public enum Wire
        {
            [Description("JOINED_GROUP")] Join = 0,
            [Description("END_LIVE")] End = 1,
        }

        public class Holder
        {
            [JsonConverter(typeof(EnumDescriptionConverter))] public Wire Kind { get; set; }
            /// <summary>
            /// The nullable property checks that the converter handles null in both directions.
            /// </summary>
            [JsonConverter(typeof(EnumDescriptionConverter))] public Wire? Maybe { get; set; }
        }

        [Fact]
        public void ToEnum_MatchesDescriptionOrGivesNull()
        {
            Assert.Equal(Wire.End, "END_LIVE".ToEnum<Wire>());
            // Matching uses the description only, so the member name "End" gives null, as does a
            // null string.
            Assert.Null("End".ToEnum<Wire>());
            Assert.Null(((string)null).ToEnum<Wire>());
            Assert.Equal("END_LIVE", Wire.End.GetDescription());
        }

        [Fact]
        public void EnumDescriptionConverter_RoundTripsPlainAndNullable()
        {
            var json = new Holder { Kind = Wire.End, Maybe = null }.JsonSerializeObject();
            Assert.Equal("{\"Kind\":\"END_LIVE\",\"Maybe\":null}", json);

            var back = "{\"Kind\":\"END_LIVE\",\"Maybe\":\"JOINED_GROUP\"}".JsonDeserializeObject<Holder>();
            Assert.Equal(Wire.End, back.Kind);
            Assert.Equal(Wire.Join, back.Maybe);
            Assert.Null("{\"Kind\":\"END_LIVE\",\"Maybe\":null}".JsonDeserializeObject<Holder>().Maybe);
            // An empty string deserializes to null instead of throwing.
            Assert.Null("".JsonDeserializeObject<Holder>());
        }

        [Fact]
        public void DateTimeUtil_RoundTripsMillisecondsAndFormatsSeconds()
        {
            var time = new DateTime(2021, 5, 6, 7, 8, 9, 123, DateTimeKind.Local);
            var ms = DateTimeUtil.DateTimeToLongTimeStamp(time);
            // The millisecond stamp converts back to the same local time, 123 ms included.
            Assert.Equal(time, DateTimeUtil.LongTimeStampToDateTime(ms));
            // The seconds stamp equals the millisecond one divided by 1000, which drops the 123
            // ms.
            Assert.Equal(ms / 1000, DateTimeUtil.DateTimeToTimeStamp(time));
            Assert.Equal("2021-05-06 07:08:09", DateTimeUtil.TimeStampToString(DateTimeUtil.DateTimeToTimeStamp(time)));
        }

        [Fact]
        public void LoginInfo_TracksLoginAndExitsOnlyWhenLoggedIn()
        {
            var info = new LoginInfo();
            var exits = 0;
            info.ExitLogined = hint => exits++;
            // Param is still unset here, so IsLogin is false and ExitLogined is not called; only
            // the second ExitLogin counts, and exits ends at 1.
            info.ExitLogin(true);
            info.Param = new LoginResultParam { UserInfo = new UserInfo { Id = "u1" } };
            Assert.True(info.IsLogin);
            Assert.Equal("u1", info.GetId());
            info.ExitLogin(true);
            info.Param = null;
            Assert.False(info.IsLogin);
            Assert.Equal(1, exits);
        }

        [Fact]
        public void LoginInfo_RaisesLoginAndLogoutToEveryHandler()
        {
            var info = new LoginInfo();
            // Counts down from 4, one signal per handler, so each of the two Logined and two
            // Logouted handlers must run. Wait gives up after 5 s and allows handlers raised on
            // another thread.
            using var raised = new CountdownEvent(4);
            info.Logined += i => raised.Signal();
            info.Logined += i => raised.Signal();
            info.Logouted += () => raised.Signal();
            info.Logouted += () => raised.Signal();
            // A non-null Param raises Logined; setting it back to null raises Logouted.
            info.Param = new LoginResultParam();
            info.Param = null;
            Assert.True(raised.Wait(5000));
        }

        [Fact]
        public void ResolveScope_GivesAServiceNotYetDisposed()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<MemoryStream>();
            using var container = builder.Build();
            // A disposed MemoryStream reports CanRead as false, so true shows the resolved
            // instance is still alive.
            Assert.True(container.ResolveScope<MemoryStream>().CanRead);
        }
    }
}
