/*
 * Tests the CefSharp helper library with small fakes instead of a running browser. The fakes stand
 * in for a request, a JavaScript callback and a browser that is also its own main frame.
 * WithSiteSettings places the H5 site and service addresses in AppSettings, where the request
 * handler and InitSettings read them. The tests cover when the Authorization header is added, the
 * code/msg/data Json sent to page callbacks, and the script NotifyEvent runs. They also check the
 * file scheme and cross-origin settings from InitSettings, and the wire text of the OpenWindow
 * enums.
 */
using System.Collections.Specialized;
using System.Configuration;
using Autofac;
using CefSharp;
using Common.CommonLibrary.Extensions;
using Common.ServiceWeb;
using CommonLibrary.CefSharp;
using CommonLibrary.CefSharp.Model;
using Xunit;

namespace MicroLecturer.Tests.H5
{
    public class CefSharpLibraryTests
    {
        /// <summary>
        /// Has only the members the handler uses: it reads Url and writes Authorization into
        /// Headers.
        /// </summary>
        private class FakeRequest : IRequest
        {
            public string Url { get; set; }
            public NameValueCollection Headers { get; set; } = new NameValueCollection();
        }

        /// <summary>
        /// Keeps every argument array passed to ExecuteAsync; setting CanExecute to false makes the
        /// callback refuse.
        /// </summary>
        private class FakeCallback : IJavascriptCallback
        {
            public bool CanExecute { get; set; } = true;
            public List<object[]> Calls { get; } = new();
            public Task ExecuteAsync(params object[] parms) { Calls.Add(parms); return Task.CompletedTask; }
        }

        /// <summary>
        /// One object acts as web browser, browser and main frame, so any script NotifyEvent runs
        /// ends up in Scripts. GetHost gives null.
        /// </summary>
        private class FakeBrowser : IWebBrowser, IBrowser, IFrame
        {
            public bool CanExecuteJavascriptInMainFrame { get; set; }
            public List<string> Scripts { get; } = new();
            public IBrowser GetBrowser() => this;
            public IFrame MainFrame => this;
            public void ExecuteJavaScriptAsync(string code) => Scripts.Add(code);
            public void Reload(bool ignoreCache = false) { }
            public void ShowDevTools() { }
            public IBrowserHost GetHost() => null;
        }

        /// <summary>
        /// 程序设置里写入 H5 站点与服务接口的地址，运行 action 后清空
        /// </summary>
        private static void WithSiteSettings(Action action)
        {
            ConfigurationManager.AppSettings["h5Url"] = "http://127.0.0.1:8081";
            ConfigurationManager.AppSettings["serviceUrl"] = "http://localhost:8082";
            try { action(); }
            finally
            {
                // The finally block clears both keys even if action throws, so later tests see no
                // site addresses.
                ConfigurationManager.AppSettings["h5Url"] = null;
                ConfigurationManager.AppSettings["serviceUrl"] = null;
            }
        }

        [Fact]
        public void RequestHandler_SendsServiceTokenOnlyWhenThereIsOne_AndOnlyToTheHostsOfTheSettings() => WithSiteSettings(() =>
        {
            var client = new DefaultServiceClient();
            var builder = new ContainerBuilder();
            // The handlers take the token from the AbstractServiceBase registration, so InitToken
            // on this same client is what they see later.
            builder.RegisterInstance(client).As<AbstractServiceBase>();
            using var container = builder.RegisterCefSharpHandel().Build();
            var disable = false;
            // Only the resource handler is exercised; the null arguments and the disable flag are
            // just what the signature requires.
            var resource = container.Resolve<IRequestHandler>()
                .GetResourceRequestHandler(null, null, null, null, true, false, null, ref disable);

            var request = new FakeRequest { Url = "http://127.0.0.1:8081/login/index.html" };
            // No token has been set yet, so the request continues with no Authorization header.
            Assert.Equal(CefReturnValue.Continue, resource.OnBeforeResourceLoad(null, null, null, request, null));
            Assert.Null(request.Headers["Authorization"]);

            client.InitToken("u1", "tok-1");
            resource.OnBeforeResourceLoad(null, null, null, request, null);
            Assert.Equal("tok-1", request.Headers["Authorization"]);
            var api = new FakeRequest { Url = "http://localhost:8082/api/user" };
            resource.OnBeforeResourceLoad(null, null, null, api, null);
            // The service host from serviceUrl also gets the token; the port is part of what is
            // matched here.
            Assert.Equal("tok-1", api.Headers["Authorization"]);

            var other = new FakeRequest { Url = "https://cdn.example.com/lib.js" };
            // A host from neither setting still loads but gets no header.
            Assert.Equal(CefReturnValue.Continue, resource.OnBeforeResourceLoad(null, null, null, other, null));
            Assert.Null(other.Headers["Authorization"]);
        });

        [Fact]
        public void Notify_RepliesCodeMsgDataOnlyToCallbacksThatCanExecute()
        {
            var callback = new FakeCallback();
            callback.NotifySuccess(new { id = 7 }, "ok");
            callback.NotifyFail(msg: "bad");
            callback.NotifyFail(null, "big", SendCode.FileOutSize);
            // Each reply is one Json string argument. Success uses code 1, the default failure
            // code 0, and FileOutSize 1000.
            Assert.Equal(new[]
            {
                "{\"code\":1,\"msg\":\"ok\",\"data\":{\"id\":7}}",
                "{\"code\":0,\"msg\":\"bad\",\"data\":null}",
                "{\"code\":1000,\"msg\":\"big\",\"data\":null}"
            }, callback.Calls.Select(c => (string)Assert.Single(c)));

            var gone = new FakeCallback { CanExecute = false };
            gone.NotifySuccess("x");
            gone.NotifyFail("x");
            // A callback that cannot execute gets nothing, whether the reply is a success or a
            // failure.
            Assert.Empty(gone.Calls);
        }

        [Fact]
        public void NotifyEvent_TriggersSdkEventOnlyWhenMainFrameCanRunScript()
        {
            var browser = new FakeBrowser();
            // While the main frame cannot run JavaScript, NotifyEvent returns false and runs no
            // script.
            Assert.False(browser.NotifyEvent("refresh"));
            Assert.Empty(browser.Scripts);

            browser.CanExecuteJavascriptInMainFrame = true;
            Assert.True(browser.NotifyEvent("refresh"));
            Assert.True(browser.NotifyEvent("login", "{\"id\":\"a\"}"));
            // The event name is quoted, and the optional data is passed as an escaped Json string,
            // so the page receives text rather than an object.
            Assert.Equal(new[]
            {
                "window.wjsSdk.triggerEvent(\"refresh\");",
                "window.wjsSdk.triggerEvent(\"login\", \"{\\\"id\\\":\\\"a\\\"}\");"
            }, browser.Scripts);
        }

        [Fact]
        public void InitSettings_RegistersFileSchemeThatServesLocalFiles()
        {
            CefSharpInitHelper.InitSettings(9222);
            var scheme = Assert.Single(Cef.Settings.CefCustomSchemes);
            // Exactly one custom scheme is registered, named file and marked local, and the given
            // port becomes the remote debugging port.
            Assert.Equal(("file", true, 9222), (scheme.SchemeName, scheme.IsLocal, Cef.Settings.RemoteDebuggingPort));

            var dir = Directory.CreateTempSubdirectory();
            // The space and plus in the name check that the handler turns the escaped URI back
            // into the real path.
            var path = Path.Combine(dir.FullName, "a+ page.html");
            File.WriteAllText(path, "<p>hi</p>");
            var found = (ResourceHandler)scheme.SchemeHandlerFactory.Create(null, null, "file", new FakeRequest { Url = new Uri(path).AbsoluteUri });
            using (var reader = new StreamReader(found.Stream))
            {
                Assert.Equal("<p>hi</p>", reader.ReadToEnd());
            }
            Assert.Equal(("text/html", 200), (found.MimeType, found.StatusCode));

            var missing = (ResourceHandler)scheme.SchemeHandlerFactory.Create(null, null, "file", new FakeRequest { Url = new Uri(path + ".x").AbsoluteUri });
            // A missing file gives a handler with status 404 instead of an exception.
            Assert.Equal(404, missing.StatusCode);
            dir.Delete(true);
        }

        [Fact]
        public void InitSettings_KeepsWebSecurity_AndLetsOnlyTheH5SiteReachTheService() => WithSiteSettings(() =>
        {
            CefSharpInitHelper.InitSettings(0);
            Assert.DoesNotContain(Cef.Settings.CefCommandLineArgs.Keys, key => key.Contains("web-security") || key.Contains("access-from-files"));
            // The tuple follows Cef.AddCrossOriginWhitelistEntry's arguments: source origin,
            // target protocol, target domain and whether subdomains are allowed. Only the H5 site
            // is a source, and the service appears by host alone, without its port.
            Assert.Equal(new[] { ("http://127.0.0.1:8081", "http", "localhost", false) }, Cef.CrossOriginWhitelist);
        });

        [Fact]
        public void OpenWindowModels_ReadAndWriteEnumsByWireText()
        {
            // The wire text is lower-case or kebab-case: "self" maps to Self, and
            // "live-view-video" to LiveViewVideo. The name field fills LiveName.
            var param = "{\"type\":\"self\",\"url\":\"/a\"}".JsonDeserializeObject<OpenWindowParam>();
            Assert.Equal((OpenWindowType.Self, "/a"), (param.Type, param.Url));
            var data = "{\"key\":\"live-view-video\",\"liveId\":\"9\",\"name\":\"n\"}".JsonDeserializeObject<OpenWindowData>();
            Assert.Equal((OpenWindowDataKey.LiveViewVideo, "9", "n"), (data.Key, data.LiveId, data.LiveName));

            // Serializing writes the same wire text back.
            Assert.Contains("\"type\":\"exam\"", new OpenWindowParam { Type = OpenWindowType.Exam }.JsonSerializeObject());
            Assert.Contains("\"key\":\"class-audit\"", new OpenWindowData { Key = OpenWindowDataKey.ClassAudit }.JsonSerializeObject());
        }
    }
}
