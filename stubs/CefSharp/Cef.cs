// 替身：代替 CefSharp 的初始化与本地资源部分（Cef、CefSettings、自定义协议、ResourceHandler）
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace CefSharp
{
    /// <summary>
    /// 内核全局入口：不启动内核，只保存初始化时的设置与登记的跨域放行
    /// </summary>
    public static class Cef
    {
        private static readonly Dictionary<string, string> MimeTypes = new Dictionary<string, string>
        {
            { "html", "text/html" }, { "htm", "text/html" }, { "js", "application/javascript" },
            { "css", "text/css" }, { "json", "application/json" }, { "txt", "text/plain" },
            { "png", "image/png" }, { "jpg", "image/jpeg" }, { "jpeg", "image/jpeg" },
            { "gif", "image/gif" }, { "svg", "image/svg+xml" }, { "mp4", "video/mp4" }, { "mp3", "audio/mpeg" }
        };

        /// <summary>
        /// Initialize 收到的设置
        /// </summary>
        public static CefSettings Settings { get; private set; }

        public static bool Initialize(CefSettings settings, bool performDependencyCheck = true, IBrowserProcessHandler browserProcessHandler = null)
        {
            // Only stores the settings and returns true; CefSharp's Initialize starts the CEF
            // runtime and returns false when that fails.
            Settings = settings;
            return true;
        }

        /// <summary>
        /// AddCrossOriginWhitelistEntry 登记的跨域放行：来源、目标协议、目标域名、是否含子域名
        /// </summary>
        public static IList<(string SourceOrigin, string TargetProtocol, string TargetDomain, bool AllowTargetSubdomains)> CrossOriginWhitelist { get; }
            = new List<(string, string, string, bool)>();

        public static bool AddCrossOriginWhitelistEntry(string sourceOrigin, string targetProtocol, string targetDomain, bool allowTargetSubdomains)
        {
            // Only records the entry and returns true; CefSharp hands the entry to the CEF
            // runtime.
            CrossOriginWhitelist.Add((sourceOrigin, targetProtocol, targetDomain, allowTargetSubdomains));
            return true;
        }

        /// <summary>
        /// 按扩展名（可带点）取 MIME 类型，未知的返回空串
        /// </summary>
        public static string GetMimeType(string extension)
        {
            // Only the extensions in the table above are known here; CefSharp asks CEF, which
            // knows many more.
            return MimeTypes.TryGetValue((extension ?? "").TrimStart('.').ToLowerInvariant(), out var type) ? type : "";
        }
    }

    public static class CefSharpSettings
    {
        public static bool LegacyJavascriptBindingEnabled { get; set; }
    }

    public enum LogSeverity
    {
        /// <summary>
        /// Disable is 0 here; in CefSharp it is 99, and 0 is Default.
        /// </summary>
        Disable
    }

    public class CefSettings
    {
        public string Locale { get; set; }
        public bool PackLoadingDisabled { get; set; }
        public bool MultiThreadedMessageLoop { get; set; }
        public bool WindowlessRenderingEnabled { get; set; }
        public string CachePath { get; set; }
        public int RemoteDebuggingPort { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public string BrowserSubprocessPath { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
        public IList<CefCustomScheme> CefCustomSchemes { get; } = new List<CefCustomScheme>();

        public void RegisterScheme(CefCustomScheme scheme)
        {
            CefCustomSchemes.Add(scheme);
        }
    }

    public class CefCustomScheme
    {
        public string SchemeName { get; set; }
        public bool IsLocal { get; set; }
        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    public interface IBrowserProcessHandler
    {
    }

    public interface ISchemeHandlerFactory
    {
        IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
    }

    public interface IResourceHandler
    {
    }

    /// <summary>
    /// 一次资源应答：状态码、MIME 类型与内容流
    /// </summary>
    public class ResourceHandler : IResourceHandler
    {
        public int StatusCode { get; set; } = 200;
        public string MimeType { get; set; }
        public Stream Stream { get; set; }

        public static ResourceHandler FromFilePath(string fileName, string mimeType = null)
        {
            return new ResourceHandler { MimeType = mimeType, Stream = File.OpenRead(fileName) };
        }

        public static ResourceHandler ForErrorMessage(string error, HttpStatusCode statusCode)
        {
            return new ResourceHandler
            {
                StatusCode = (int)statusCode,
                MimeType = "text/html",
                Stream = new MemoryStream(Encoding.UTF8.GetBytes(error))
            };
        }
    }
}
