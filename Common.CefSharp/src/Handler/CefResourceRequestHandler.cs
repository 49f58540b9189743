/*
 * Adds the service token as an Authorization header before each resource loads. The header goes
 * only on requests whose host matches the configured H5 site or service.
 */
using CefSharp;
using CefSharp.Handler;
using Common.ServiceWeb;
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Collections.Specialized;

namespace CommonLibrary.CefSharp.Handler
{
    class CefResourceRequestHandler : ResourceRequestHandler
    {
        private readonly AbstractServiceBase _service;
        /// <summary>
        /// Filled once in the constructor. Settings that are missing or not absolute URLs are
        /// dropped, and an empty array sends the token nowhere.
        /// </summary>
        private readonly string[] _tokenHosts;

        public CefResourceRequestHandler(AbstractServiceBase service)
        {
            _service = service;
            // The token goes only to the hosts of the H5 site and the service named in the settings.
            _tokenHosts = new[] { ConfigurationManager.AppSettings["h5Url"], ConfigurationManager.AppSettings["serviceUrl"] }
                .Where(url => Uri.TryCreate(url, UriKind.Absolute, out _)).Select(url => new Uri(url).Host).ToArray();
        }

        protected override CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request,
            IRequestCallback callback)
        {
         
            NameValueCollection Headers = request.Headers;

            // Read on every request, so a new token applies from the next load. An empty token
            // adds no header.
            var token = _service.GetToken();

            // The host must match exactly, so a subdomain of a configured host gets no token.
            // Scheme and port are not compared.
            if (!string.IsNullOrEmpty(token) && Uri.TryCreate(request.Url, UriKind.Absolute, out var uri) && _tokenHosts.Contains(uri.Host))
            {
                Headers["Authorization"] = token;
            }

            request.Headers = Headers;

            // The base result decides whether the load continues.
            return base.OnBeforeResourceLoad(chromiumWebBrowser, browser, frame, request, callback);
        }
    }
}
