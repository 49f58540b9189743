// 替身：代替 CefSharp.Wpf 的 ChromiumWebBrowser 控件与 JS 对象注册表
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp
{
    /// <summary>
    /// 按名字保存注册给页面脚本的对象
    /// </summary>
    public class JavascriptObjectRepository
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null)
        {
            _objects[name] = objectToBind;
        }
    }
}

namespace CefSharp.Wpf
{
    public interface IWpfKeyboardHandler
    {
    }

    /// <summary>
    /// 没有浏览器内核的浏览器控件：保存地址、处理器与注册的 JS 对象，不加载页面，主框架不能执行脚本
    /// </summary>
    public class ChromiumWebBrowser : Control, IWebBrowser, IDisposable
    {
#pragma warning disable CS0067 // 没有内核，两个事件都不会触发
        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;
        public event EventHandler<VirtualKeyboardRequestedEventArgs> VirtualKeyboardRequested;
#pragma warning restore CS0067

        /// <summary>
        /// A plain property here, so setting it loads nothing; in CefSharp it is a dependency
        /// property whose change navigates the browser.
        /// </summary>
        public string Address { get; set; }
        public ILoadHandler LoadHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IDragHandler DragHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IWpfKeyboardHandler WpfKeyboardHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();
        /// <summary>
        /// Always false here, and GetBrowser and GetBrowserHost give null; in CefSharp these change
        /// once the browser is created and a page's script context exists.
        /// </summary>
        public bool IsBrowserInitialized => false;
        public bool CanExecuteJavascriptInMainFrame => false;

        public IBrowser GetBrowser()
        {
            return null;
        }

        public IBrowserHost GetBrowserHost()
        {
            return null;
        }

        /// <summary>
        /// 没有已加载的页面，无可重载
        /// </summary>
        public void Reload()
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace CefSharp.Wpf.Experimental
{
    /// <summary>
    /// 输入法键盘处理器：没有内核，不处理输入
    /// </summary>
    public class WpfImeKeyboardHandler : IWpfKeyboardHandler
    {
        public WpfImeKeyboardHandler(ChromiumWebBrowser owner)
        {
        }
    }
}
