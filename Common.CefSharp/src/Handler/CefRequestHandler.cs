/*
 * Routes every resource request of the browser to one injected IResourceRequestHandler, whatever
 * its frame, navigation or download kind. All other request events keep RequestHandler's defaults.
 */
using CefSharp;
using CefSharp.Handler;

namespace CommonLibrary.CefSharp.Handler
{
    class CefRequestHandler : RequestHandler
    {
        private readonly IResourceRequestHandler _resourceRequestHandler;

        public CefRequestHandler(IResourceRequestHandler resourceRequestHandler)
        {
            _resourceRequestHandler = resourceRequestHandler;
        }

        protected override IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request,
            bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            // disableDefaultHandling is left unchanged, so CEF's own handling still applies.
            return _resourceRequestHandler;
        }
    }
}
