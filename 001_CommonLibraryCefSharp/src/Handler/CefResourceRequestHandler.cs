using CefSharp;
using CefSharp.Handler;
using Common.ServiceWeb;
using System.Net;
using System.Collections.Specialized;

namespace CommonLibrary.CefSharp.Handler
{
    class CefResourceRequestHandler : ResourceRequestHandler
    {
        private readonly AbstractServiceBase _service;

        public CefResourceRequestHandler(AbstractServiceBase service)
        {
            _service = service;
        }

        protected override CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request,
            IRequestCallback callback)
        {
         
            NameValueCollection Headers = request.Headers;

            var token = _service.GetToken();

            if (!string.IsNullOrEmpty(token))
            {
                Headers["Authorization"] = token;
            }

            request.Headers = Headers;

            return base.OnBeforeResourceLoad(chromiumWebBrowser, browser, frame, request, callback);
        }
    }
}
