/*
 * Lets every page download go ahead through a save dialog prefilled with the suggested file name.
 * Progress updates are ignored.
 */
using System.Windows;
using CefSharp;

namespace CommonLibrary.CefSharp.Handler
{
    class CefDownloadHandler : IDownloadHandler
    {
        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            // A disposed callback can't be continued, so the download is left untouched.
            if (callback.IsDisposed)
            {
                return;
            }
            
            var handle = browser.GetHost().GetWindowHandle();

            // showDialog true lets the user choose the final location and name.
            callback.Continue(downloadItem.SuggestedFileName,showDialog:true);
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {

        }
    }
}
