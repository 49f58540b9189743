/*
 * Performs HTTP GET calls and returns the response body as text. QueryStrGetWebService joins the
 * base URL, method name and URL-encoded parameters, logs the full URL through
 * UpdateDetectionHelper, and can stop there after only building the URL. Otherwise HttpGet
 * configures the request and waits for the response, and ReadStringResponse decompresses and
 * decodes it. Network and HTTP errors are not handled here and reach the caller.
 */
using System.Collections;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.IO;
using System.IO.Compression;
using System;
using System.Diagnostics;

namespace UpdateDetection.Common
{
    class WebRequestHelper
    {
        public static string QueryStrGetWebService(string URL, string MethodName,out string fullUrl, Hashtable Pars = null, bool isOnlyGetUrl = false, bool isWriteUrl = true)
        {
            fullUrl = "";
            string postDataStr = ParsToString(Pars);
            // Ensures exactly one separator before the method name; an empty URL makes Last()
            // throw. Example: base "svc", method "find" and parameter a=1 give "svc/find?a=1".
            // With no parameters the trailing "?" is cut, giving "svc/find".
            if (URL.Last() != '/')
            {
                URL += "/";
            }
            string url = URL + MethodName + "?" + postDataStr;
            if (string.IsNullOrEmpty(postDataStr))
            {
                url = url.Substring(0, url.Length - 1);
            }
            fullUrl = url;
            UpdateDetectionHelper.Instance.ShowLog(typeof(WebRequestHelper),fullUrl);
            // fullUrl is already set and logged before this return, so callers can get the URL
            // without any request being sent.
            if (isOnlyGetUrl)
            {
                return string.Empty;
            }
            Stopwatch watch = new Stopwatch();
            watch.Start();
            string responseText = HttpGet(url);
            watch.Stop();
            if (isWriteUrl)
            {
                // The elapsed seconds go to the console only, not to the log.
                System.Console.WriteLine("耗时：" + watch.Elapsed.TotalSeconds);
            }
            return responseText;
        }

        /// <summary>
        /// get请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string HttpGet(string url)
        {
            string result = "";
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                req.ContentType = "application/x-www-form-urlencoded";

                SetWebRequest(req);
                result = ReadStringResponse(req.GetResponse());
            }
            catch (Exception e)
            {
                
                // Any exception from creating the request or reading the response is passed on to
                // the caller.
                throw e;
            }
            return result;
        }



        private static string ParsToString(Hashtable pars)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (pars != null && pars.Count > 0)
            {
                // Keys are cast to string, so a non-string key throws. A null value becomes an
                // empty value, and both key and value are URL-encoded. Hashtable order is
                // undefined, so the parameter order can differ between calls.
                foreach (string key in pars.Keys)
                {
                    if (stringBuilder.Length > 0)
                    {
                        stringBuilder.Append("&");
                    }
                    string value = pars[key] == null ? string.Empty : pars[key].ToString();
                    stringBuilder.Append(HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(value));
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 设置请求参数
        /// </summary>
        /// <param name="request"></param>
        private static void SetWebRequest(HttpWebRequest request)
        {
            #region 防止异常
            // These two lines affect the whole process on every request: a full garbage collection
            // runs, and the connection limit changes for service points created afterwards.
            GC.Collect();
            ServicePointManager.DefaultConnectionLimit = 200;
            #endregion
            request.Proxy = null;
            request.KeepAlive = false;
            // Timeout bounds the wait for the response at 10 s, and ReadWriteTimeout bounds stream
            // reads at 60 s. KeepAlive false closes the connection after each call.
            request.Timeout = 10000;
            request.ReadWriteTimeout = 60000;
            request.UserAgent = @"Mozilla/5.0 (Windows NT 6.1; Win64; x64; rv:67.0) Gecko/20100101 Firefox/67.0";
        }

        /// <summary>
        /// 获取返回值字符串
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private static string ReadStringResponse(WebResponse response)
        {
            HttpWebResponse httpWebResponse = (HttpWebResponse)response;
            string text;
            using (Stream responseStream = httpWebResponse.GetResponseStream())
            {
                Stream stream;
                // The match is by exact string, so only lower-case "gzip" or "deflate" is
                // decompressed; any other encoding is read as-is.
                switch (httpWebResponse.ContentEncoding)
                {
                    case "gzip":
                        stream = new GZipStream(responseStream, CompressionMode.Decompress);
                        break;
                    case "deflate":
                        stream = new DeflateStream(responseStream, CompressionMode.Decompress);
                        break;
                    default:
                        stream = responseStream;
                        break;
                }
                using (Stream bodyStream = stream)
                {
                    // Uses the charset reported by the server, or UTF-8 when it reports none; an
                    // unknown charset makes GetEncoding throw.
                    using (StreamReader streamReader = new StreamReader(bodyStream, string.IsNullOrEmpty(httpWebResponse.CharacterSet) ? Encoding.UTF8 : Encoding.GetEncoding(httpWebResponse.CharacterSet)))
                    {
                        text = streamReader.ReadToEnd();
                    }
                }
            }
            return text;
        }
    }
}
