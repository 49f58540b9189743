// 替身：代替 CefSharp 的各处理器接口、事件参数与枚举
using System;
using System.Collections.Generic;
using CefSharp.Enums;

namespace CefSharp
{
    public interface ILoadHandler
    {
        void OnLoadingStateChange(IWebBrowser chromiumWebBrowser, LoadingStateChangedEventArgs loadingStateChangedArgs);
        void OnFrameLoadStart(IWebBrowser chromiumWebBrowser, FrameLoadStartEventArgs frameLoadStartArgs);
        void OnFrameLoadEnd(IWebBrowser chromiumWebBrowser, FrameLoadEndEventArgs frameLoadEndArgs);
        void OnLoadError(IWebBrowser chromiumWebBrowser, LoadErrorEventArgs loadErrorArgs);
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public string Url { get; set; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public string Url { get; set; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public string FailedUrl { get; set; }
    }

    public interface IRequestHandler
    {
        IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request,
            bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling);
    }

    public interface IResourceRequestHandler
    {
        CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback);
    }

    public interface IRequestCallback
    {
    }

    public enum CefReturnValue
    {
        /// <summary>
        /// Only Continue is declared, with value 0; CefSharp declares Cancel, Continue and
        /// ContinueAsync, where Continue is 1.
        /// </summary>
        Continue
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    public interface IContextMenuParams
    {
    }

    public interface IMenuModel
    {
        bool Clear();
    }

    public interface IRunContextMenuCallback
    {
    }

    /// <summary>
    /// No commands are declared, so command ids arrive as bare numbers; CefSharp names the menu
    /// commands.
    /// </summary>
    public enum CefMenuCommand
    {
    }

    [Flags]
    public enum CefEventFlags
    {
        ControlDown = 1 << 2
    }

    public interface IKeyboardHandler
    {
        bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut);
        bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey);
    }

    public enum KeyType
    {
        /// <summary>
        /// Only KeyUp is declared, with value 0; CefSharp declares RawKeyDown, KeyDown, KeyUp and
        /// Char, where KeyUp is 2, so casts from raw numbers differ.
        /// </summary>
        KeyUp
    }

    public interface IDragHandler
    {
        bool OnDragEnter(IWebBrowser chromiumWebBrowser, IBrowser browser, IDragData dragData, DragOperationsMask mask);
        void OnDraggableRegionsChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IList<DraggableRegion> regions);
    }

    public interface IDragData
    {
        IList<string> FileNames { get; }
    }

    /// <summary>
    /// Empty here; CefSharp's region carries its bounds and whether it is draggable.
    /// </summary>
    public struct DraggableRegion
    {
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
    }

    public interface IBeforeDownloadCallback
    {
        bool IsDisposed { get; }

        void Continue(string downloadPath = "", bool showDialog = true);
    }

    public interface IDownloadItemCallback
    {
    }

    public class VirtualKeyboardRequestedEventArgs : EventArgs
    {
        public TextInputMode TextInputMode { get; set; }
    }
}

namespace CefSharp.Enums
{
    [Flags]
    public enum DragOperationsMask
    {
        /// <summary>
        /// Only None is declared; CefSharp also has Copy, Link, Generic, Private, Move, Delete and
        /// Every.
        /// </summary>
        None = 0
    }

    public enum TextInputMode
    {
        None
    }
}

namespace CefSharp.Handler
{
    /// <summary>
    /// 请求处理器基类：默认不换资源请求处理器（返回 null，走默认处理）
    /// </summary>
    public class RequestHandler : IRequestHandler
    {
        IResourceRequestHandler IRequestHandler.GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request,
            bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            return GetResourceRequestHandler(chromiumWebBrowser, browser, frame, request, isNavigation, isDownload, requestInitiator, ref disableDefaultHandling);
        }

        protected virtual IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request,
            bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            return null;
        }
    }

    /// <summary>
    /// 资源请求处理器基类：默认让请求继续
    /// </summary>
    public class ResourceRequestHandler : IResourceRequestHandler
    {
        CefReturnValue IResourceRequestHandler.OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            return OnBeforeResourceLoad(chromiumWebBrowser, browser, frame, request, callback);
        }

        protected virtual CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            return CefReturnValue.Continue;
        }
    }
}
