/*
 * Sends HTTP requests and returns the response body as a string. Each public verb builds the URL
 * with GetUrl and chooses where the parameters go and the content type. It then hands off to
 * SendAsync, which configures an HttpWebRequest, writes any body as UTF-8, awaits the response and
 * decodes it through ReadStringResponseAsync.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace Common.ServiceWeb
{
    /// <summary>
    /// Http 请求帮助类；非 2xx 的应答以 WebException（带 Response）抛出
    /// </summary>
    public static class WebRequestHelper
    {
        /// <summary>
        /// Get 请求，参数拼在地址上
        /// </summary>
        public static Task<string> Get(string address, string method, Hashtable pars = null, string contentType = null,
            Action<HttpWebRequest> setRequest = null)
        {
            return SendAsync("GET", GetUrl(address, method, pars), contentType ?? "application/x-www-form-urlencoded", null, setRequest);
        }

        /// <summary>
        /// Post 表单请求，参数放在请求体中
        /// </summary>
        public static Task<string> Post(string address, string method, Hashtable pars = null, Action<HttpWebRequest> setRequest = null)
        {
            // Post keeps the URL bare and sends the parameters form-encoded in the body instead.
            return SendAsync("POST", GetUrl(address, method, null), "application/x-www-form-urlencoded", ParsToString(pars), setRequest);
        }

        /// <summary>
        /// Post Json 请求，参数拼在地址上，Json 放在请求体中
        /// </summary>
        public static Task<string> PostJson(string address, string method, string jsonStr, Hashtable pars = null,
            Action<HttpWebRequest> setRequest = null)
        {
            return SendAsync("POST", GetUrl(address, method, pars), "application/json", jsonStr, setRequest);
        }

        /// <summary>
        /// Put Json 请求，参数拼在地址上，Json 放在请求体中
        /// </summary>
        public static Task<string> PutJson(string address, string method, string jsonStr, Hashtable pars = null,
            Action<HttpWebRequest> setRequest = null)
        {
            return SendAsync("PUT", GetUrl(address, method, pars), "application/json", jsonStr, setRequest);
        }

        /// <summary>
        /// 读取应答的字符串
        /// </summary>
        public static async Task<string> ReadStringResponseAsync(HttpWebResponse response)
        {
            using (var responseStream = response.GetResponseStream())
            {
                Stream stream = responseStream;
                // The body is decompressed only for gzip or deflate Content-Encoding; any other
                // value is read as it arrives.
                switch (response.ContentEncoding)
                {
                    case "gzip":
                        stream = new GZipStream(responseStream, CompressionMode.Decompress);
                        break;
                    case "deflate":
                        stream = new DeflateStream(responseStream, CompressionMode.Decompress);
                        break;
                }
                // A missing charset falls back to UTF-8, while an unknown charset name makes
                // GetEncoding throw.
                var encoding = string.IsNullOrEmpty(response.CharacterSet) ? Encoding.UTF8 : Encoding.GetEncoding(response.CharacterSet);
                using (var reader = new StreamReader(stream, encoding))
                {
                    return await reader.ReadToEndAsync();
                }
            }
        }

        private static async Task<string> SendAsync(string httpMethod, string url, string contentType, string body,
            Action<HttpWebRequest> setRequest)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = httpMethod;
            request.ContentType = contentType;
            // With no proxy and no keep-alive, each call opens its own direct connection.
            request.Proxy = null;
            request.KeepAlive = false;
            // Timeout allows 10 seconds for a response, and ReadWriteTimeout allows 60 seconds for
            // stream reads and writes.
            request.Timeout = 10000;
            request.ReadWriteTimeout = 60000;
            // The caller's callback runs after these defaults, so it can override any of them,
            // including the method or content type.
            setRequest?.Invoke(request);
            // Get passes a null body, so no request stream is opened.
            if (body != null)
            {
                var data = Encoding.UTF8.GetBytes(body);
                using (var stream = await request.GetRequestStreamAsync())
                {
                    await stream.WriteAsync(data, 0, data.Length);
                }
            }
            using (var response = (HttpWebResponse)await request.GetResponseAsync())
            {
                return await ReadStringResponseAsync(response);
            }
        }

        private static string GetUrl(string address, string method, Hashtable pars)
        {
            var url = address.EndsWith("/") ? address + method : address + "/" + method;
            var query = ParsToString(pars);
            return query.Length == 0 ? url : url + (url.Contains("?") ? "&" : "?") + query;
        }

        private static string ParsToString(Hashtable pars)
        {
            var builder = new StringBuilder();
            if (pars == null)
            {
                return string.Empty;
            }
            // Pairs follow Hashtable enumeration order, which is not fixed; each key and value is
            // URL-encoded, and a null value becomes empty, as in "key=".
            foreach (DictionaryEntry item in pars)
            {
                if (builder.Length > 0)
                {
                    builder.Append("&");
                }
                builder.Append(HttpUtility.UrlEncode(item.Key.ToString()) + "=" + HttpUtility.UrlEncode(item.Value?.ToString() ?? string.Empty));
            }
            return builder.ToString();
        }
    }
}
