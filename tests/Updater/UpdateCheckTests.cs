/*
 * Checks UpdateDetection's update check against a local TestServer. Check fills in the config the
 * update check reads, hooks the completion and hint events, and calls the private CheckUpdate. It
 * returns what was reported, together with the URL of the single request. A run that goes on to
 * the prompt raises no completion event, so done stays null; the other outcomes report a status
 * with IsRun and IsExit. The last test checks how WebRequestHelper decodes a reply sent without a
 * charset.
 */
using System.Net;
using System.Reflection;
using System.Text;
using UpdateDetection;
using UpdateDetection.Common;
using UpdateDetection.Enum;
using UpdateDetection.Model;
using Xunit;

namespace MicroLecturer.Tests.Updater
{
    /// <summary>
    /// UpdateDetection 的更新检测：ini 读取和窗口只在 Windows 上可用，测试从已读出的配置之后开始；
    /// 提示窗口在这里加载不了 WPF，走到 ShowUpdateWindow 即算进入提示
    /// </summary>
    public class UpdateCheckTests
    {
        /// <summary>
        /// Each test replaces STATUS with a server status number and MUST with the forced-update
        /// flag; the newest version, 0102004, is above the configured 0102003.
        /// </summary>
        private const string Reply = "{\"message\":\"ok\",\"status\":STATUS,\"result\":{\"newesProVersionCode\":\"0102004\",\"isMustUpdate\":MUST,\"attachmentId\":\"pkg1\",\"publishTime\":\"2024-01-01\",\"changeNote\":\"n\",\"fileSize\":10}}";

        private static (UpdateArgs done, List<string> hints, string url) Check(int status, bool must = false, string remineVersion = "", int httpStatus = 200)
        {
            using var server = new TestServer((req, body) => (httpStatus, Reply.Replace("STATUS", status.ToString()).Replace("MUST", must ? "true" : "false")));
            // The trailing '/' is trimmed because the recorded request path starts with a single
            // '/'.
            var config = new UpdateConfigInfo { Address = server.Address.TrimEnd('/'), ProductCode = "P1", ProVersionCode = "0102003", Release = "R", IsRemine = "false", RemineVersion = remineVersion };
            // The private configInfo field of the UpdateConfig singleton is replaced by
            // reflection, so the check reads this config.
            typeof(UpdateConfig).GetField("configInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(UpdateConfig.Instance, config);
            var helper = new UpdateDetectionHelper();
            UpdateArgs done = null;
            var hints = new List<string>();
            helper.UpdateDetectionCompleted += (s, a) => done = a;
            helper.UpdateDetectionHint += (t, m) => hints.Add(m);
            // CheckUpdate is private, so it is invoked through reflection, using its parameterless
            // overload.
            typeof(UpdateDetectionHelper).GetMethod("CheckUpdate", BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes).Invoke(helper, null);
            // Each check is expected to send exactly one request.
            return (done, hints, Assert.Single(server.Requests).Url);
        }

        [Fact]
        public void NewerVersion_QueriesServerAndGoesToPrompt()
        {
            var (done, hints, url) = Check(0);

            // The query is built from ProductCode, ProVersionCode and Release, including the
            // double '&' before release.
            Assert.Equal("/center/openservices/productversion/findProVersionCode?productCode=P1&proVersionCode=0102003&&release=R", url);
            Assert.Null(done);
            Assert.Contains(hints, h => h.Contains("ShowUpdateWindow"));
        }

        [Fact]
        public void RemindRule_SkipsDeclinedOptionalVersion_ButNotForcedOne()
        {
            // A RemineVersion equal to the newest version marks that version as declined, so an
            // optional update reports ReminUpdate and lets the host run without the prompt.
            var (done, hints, _) = Check(0, remineVersion: "0102004");
            Assert.Equal(UpdateStatus.ReminUpdate, done.Status);
            Assert.True(done.IsRun);
            Assert.DoesNotContain(hints, h => h.Contains("ShowUpdateWindow"));

            (done, hints, _) = Check(0, must: true, remineVersion: "0102004");
            Assert.Null(done);
            Assert.Contains(hints, h => h.Contains("ShowUpdateWindow"));
        }

        [Theory]
        [InlineData(2, UpdateStatus.NoRefresh, true, null)]
        [InlineData(1, UpdateStatus.GetVersionError, false, "服务器连接异常！")]
        [InlineData(5, UpdateStatus.VersionHigh, false, "当前版本不可用，请卸载后安装：v0.0.0102004")]
        public void ServerStatus_MapsToUpdateStatus(int status, UpdateStatus expected, bool isRun, string message)
        {
            var (done, _, _) = Check(status);

            Assert.Equal(expected, done.Status);
            Assert.Equal(isRun, done.IsRun);
            Assert.False(done.IsExit);
            Assert.Equal(message, done.StatusMessage);
        }

        [Fact]
        public void RedisErrorOrHttpError_StillLetsHostRun()
        {
            // Status 3 reports GetUpdateErrorLogin yet still lets the host run.
            var (done, hints, _) = Check(3);
            Assert.Equal((UpdateStatus.GetUpdateErrorLogin, true, false), (done.Status, done.IsRun, done.IsExit));
            (done, hints, _) = Check(2, httpStatus: 500);
            Assert.Equal((UpdateStatus.GetUpdateErrorLogin, true, false), (done.Status, done.IsRun, done.IsExit));
            Assert.Contains(hints, h => h.StartsWith("获取云中心更新信息失败"));
        }

        [Fact]
        public void ReplyWithoutCharset_IsReadAsUtf8()
        {
            // A raw HttpListener is used because TestServer always adds a charset to its content
            // type.
            using var listener = new HttpListener();
            var address = $"http://127.0.0.1:{TestServer.FreePort()}/";
            listener.Prefixes.Add(address);
            listener.Start();
            Task.Run(() =>
            {
                var context = listener.GetContext();
                var data = Encoding.UTF8.GetBytes("{\"changeNote\":\"修复\"}");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            });

            // The Chinese text comes back intact only if the body is decoded as UTF-8.
            Assert.Equal("{\"changeNote\":\"修复\"}", WebRequestHelper.HttpGet(address));
        }
    }
}
