// 替身：代替 CefSharp 的浏览器、框架、请求与脚本调用接口
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CefSharp
{
    public interface IWebBrowser
    {
        bool CanExecuteJavascriptInMainFrame { get; }

        IBrowser GetBrowser();
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }

        void Reload(bool ignoreCache = false);

        void ShowDevTools();

        IBrowserHost GetHost();
    }

    public interface IBrowserHost
    {
        IntPtr GetWindowHandle();
    }

    public interface IFrame
    {
        void ExecuteJavaScriptAsync(string code);
    }

    public interface IRequest
    {
        string Url { get; set; }

        NameValueCollection Headers { get; set; }
    }

    /// <summary>
    /// 页面传给绑定对象的 JS 回调
    /// </summary>
    public interface IJavascriptCallback
    {
        bool CanExecute { get; }

        Task ExecuteAsync(params object[] parms);
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder { get; } = new BindingOptions();
    }

    public static class WebBrowserExtensions
    {
        /// <summary>
        /// 拼出 methodName(参数…); 的脚本（参数按 JSON 字面量写出），交给主框架执行
        /// </summary>
        public static void ExecuteScriptAsync(this IWebBrowser browser, string methodName, params object[] args)
        {
            // Arguments become script literals through Json.NET here; CefSharp builds them with
            // its own encoder instead.
            var script = methodName + "(" + string.Join(", ", args.Select(a => JsonConvert.SerializeObject(a))) + ");";
            browser.GetBrowser().MainFrame.ExecuteJavaScriptAsync(script);
        }
    }
}
