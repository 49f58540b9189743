/*
 * Base class for token-authenticated web clients that send requests to a configured address and
 * always return a response object instead of throwing. Get, Post, PostJson and PutJson each wrap
 * one WebRequestHelper call in a lambda and hand it to GetResult. GetResult merges the base
 * parameters (version and access_token) with the caller's table, sends the request, and retries
 * once after ClearToken if the server answers 401 with an invalid_token body. The raw text can be
 * rewritten by an optional func before it is deserialized into T. Web and other errors become a T
 * whose Status is -1 and whose Message is readable text. SetAddress must be called before any
 * request, and GetToken supplies the token for both the parameters and the Authorization header.
 */
using System;
using System.Collections;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Common.CommonLibrary.Extensions;
using Common.Log;
using Common.Model.JsonBase;

namespace Common.ServiceWeb
{
    public abstract class AbstractServiceBase
    {
        /// <summary>
        /// Sent as the "version" parameter on every request unless the caller's table overrides it.
        /// </summary>
        private static readonly string _version = "V1.0";
        /// <summary>
        /// 接口访问地址
        /// </summary>
        protected string _address;

        /// <summary>
        /// 获取token
        /// </summary>
        /// <returns></returns>
        public abstract string GetToken();

        public void SetAddress(string address)
        {
            _address = address;
        }

        /// <summary>
        /// 使用token登录
        /// </summary>
        /// <param name="token"></param>
        public virtual void InitToken(string userId,string token) { }

        /// <summary>
        /// 清空token
        /// </summary>
        public virtual void ClearToken() { }

        /// <summary>
        /// Builds a new table on each call, so a retry picks up whatever GetToken returns at that
        /// moment. A null or empty token throws, and GetResult turns that into an error result
        /// through HandException.
        /// </summary>
        private Hashtable GetSubmitBaseParams()
        {
            var token = GetToken();

            if(string.IsNullOrEmpty(token))
                throw new ArgumentNullException("获取token失败");

            return new Hashtable
            {
                {"version", _version},
                { "access_token",token}
            };
        }

        /// <summary>
        /// Passed to each WebRequestHelper call as a callback, so the raw token is also set as the
        /// Authorization header.
        /// </summary>
        private void SetRequestToken(HttpWebRequest request)
        {
            request.Headers["Authorization"] = GetToken();
        }


        /// <summary>
        /// 发出Get请求，并得到一个相应的对象
        /// </summary>
        /// <param name="method">方法路径</param>
        /// <param name="func">改变返回结果</param>
        /// <param name="tableParam">业务参数集合</param>
        /// <returns></returns>
        public async Task<T> Get<T>(string method, Hashtable tableParam = null, Func<string, string> func = null)
            where T : JsonResponseBase
        {
            // The lambda receives the merged table from GetResult rather than tableParam, so the
            // same lambda can be rerun with fresh parameters on retry.
            return await GetResult<T>(table => WebRequestHelper.Get(_address, method, table, null, SetRequestToken), func,
                tableParam);
        }

        /// <summary>
        /// 发出Post请求，并得到一个相应的对象
        /// </summary>
        /// <param name="method">方法路径</param>
        /// <param name="func">改变返回结果</param>
        /// <param name="tableParam">业务参数集合</param>
        /// <returns></returns>
        public async Task<T> Post<T>(string method, Hashtable tableParam = null, Func<string, string> func = null)
            where T : JsonResponseBase
        {
            return await GetResult<T>(table => WebRequestHelper.Post(_address, method, table, SetRequestToken),
                func, tableParam);
        }

        /// <summary>
        /// 发出Post请求，并得到一个相应的对象
        /// </summary>
        /// <param name="method">方法路径</param>
        /// <param name="func">改变返回结果</param>
        /// <param name="tableParam">业务参数集合</param>
        /// <returns></returns>
        public async Task<T> PostJson<T>(string method,string jsonStr, Hashtable tableParam = null, Func<string, string> func = null)
           where T : JsonResponseBase
        {
            return await GetResult<T>(table => WebRequestHelper.PostJson(_address, method, jsonStr, table, SetRequestToken),
                func, tableParam);
        }

        /// <summary>
        /// 发出Put请求，并得到一个相应的对象
        /// </summary>
        /// <param name="method">方法路径</param>
        /// <param name="func">改变返回结果</param>
        /// <param name="tableParam">业务参数集合</param>
        /// <returns></returns>
        public async Task<T> PutJson<T>(string method, string jsonStr, Hashtable tableParam = null, Func<string, string> func = null) 
            where T : JsonResponseBase
        {
            return await GetResult<T>(
                table => WebRequestHelper.PutJson(_address, method, jsonStr, table, SetRequestToken), func, tableParam);
        }

        /// <summary>
        /// Shared request pipeline: first attempt, optional token-reset retry, optional text
        /// rewrite, deserialization, and failure logging. All exceptions are caught here and turned
        /// into a T.
        /// </summary>
        private async Task<T> GetResult<T>(Func<Hashtable, Task<string>> funGet, Func<string, string> func,
            Hashtable tableParam = null) where T : JsonResponseBase
        {
            try
            {
                string str = null;

                // The first attempt runs through CheckTokenIsValid, which hands the response text
                // back through the callback. A false result means only that the server rejected
                // the token with the invalid_token body.
                if (await CheckTokenIsValid(async () => { return await funGet(GetParam(tableParam)); },
                    resultStr =>
                    {
                        str = resultStr;
                    }) == false)
                {//如果检查token失败，清空token的值重新发起请求
                    // There is only one retry; if the second call fails, the catch blocks below
                    // handle it.
                    ClearToken();
                    // GetParam is called again so that access_token reflects the state after
                    // ClearToken.
                    str = await funGet(GetParam(tableParam));
                }

                if (func != null)
                {
                    // Lets the caller reshape the raw text before it is deserialized into T.
                    str = func(str);
                }

                var result = str.JsonDeserializeObject<T>();
                // Successful responses are not logged; any other Status logs the raw text.
                if (result.Status != ResponseStatus.Success)//只打印访问失败的数据
                {
                    ComLogHelper.Info(typeof(AbstractServiceBase), str);
                }
                return result;
            }
            catch (WebException e)
            {
                return await HandWebException<T>(e);
            }
            catch (Exception e)
            {

                return HandException<T>(e);
            }
        }

        /// <summary>
        /// Requires T to have a parameterless constructor for Activator. The exception is logged,
        /// and the caller gets the same -1 status that HandWebException uses.
        /// </summary>
        private T HandException<T>(Exception ex) where T : JsonResponseBase
        {
            ComLogHelper.Error(GetType(),ex);
            var result = Activator.CreateInstance<T>();
            result.Message = "网络异常，请检查网络设置";
            result.Status = (ResponseStatus)(-1);//没有网络访问
            return result;
        }

        /// <summary>
        /// Chooses the message from the HTTP status. For example, 408 is checked first and gives
        /// the timeout text, 404 falls into 400–499, and 503 falls into 500 and above. Codes below
        /// 400 reach the final else. When no response was received, the exception's own message is
        /// used.
        /// </summary>
        private async Task<T> HandWebException<T>(WebException ex) where T : JsonResponseBase
        {
            string msg;
            if (ex.Response != null)
            {
                var webResponse = (HttpWebResponse)ex.Response;
                var statusCode = (int)webResponse.StatusCode;

                if (statusCode == 408)
                {//请求超时了
                    msg = "请求超时，请重试";
                }
                else if (statusCode >= 400 && statusCode < 500)
                {//客户机错误
                    msg = "无效请求";
                }
                else if (statusCode >= 500)
                {//服务器端错误
                    msg = "操作失败，请重试";
                }
                else
                {//其他错误
                    msg = "操作失败，请重试";
                }
                // The error body is logged for every status that has a response.
                await LogErrorInfo(webResponse);
            }
            else
            {
                msg = ex.Message;
            }

            var result = Activator.CreateInstance<T>();
            result.Message = msg;
            result.Status = (ResponseStatus) (-1);//没有网络访问
            return result;
        }

        /// <summary>
        /// Returns true after passing the response text to resultAction. A WebException is rethrown
        /// when it has no HttpWebResponse, when its status is not 401, or when a 401 body does not
        /// match the invalid-token pattern.
        /// </summary>
        private async Task<bool> CheckTokenIsValid(Func<Task<string>> funGet, Action<string> resultAction)
        {
            try
            {
                string str =await funGet();
                resultAction(str);
                return true;
            }
            catch (WebException e)
            {
                var response = e.Response as HttpWebResponse;

                if (response == null)
                {
                    throw;
                }
                if (response.StatusCode != HttpStatusCode.Unauthorized)
                {
                    throw;
                }

                // The 401 body is read here to tell a token rejection apart from other
                // unauthorized errors.
                var responseStr = await WebRequestHelper.ReadStringResponseAsync(response);
                if (CheckResultIsInValidToken(responseStr))
                {//检查token失败
                    return false;
                }
                else
                {//不是token的问题抛出异常
                    throw;
                }
            }
        }

        private static bool CheckResultIsInValidToken(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }

            // The whole body must match, ignoring case. For example,
            // {"invalid_token":"error","msg":"expired"} matches, but the same text with a space
            // after a colon does not.
            return Regex.IsMatch(str, "^{\"invalid_token\":\"error\",\"msg\":\".*\"}$",RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Keys from tableParam overwrite the base keys. For example, a "version" entry replaces
        /// V1.0.
        /// </summary>
        private Hashtable GetParam(Hashtable tableParam)
        {
            var parameters = GetSubmitBaseParams();

            if (tableParam != null)
            {
                foreach (DictionaryEntry item in tableParam)
                {
                    parameters[item.Key] = item.Value;
                }
            }

            return parameters;
        }

        /// <summary>
        /// Any failure while reading or logging the body is logged and swallowed, so the error
        /// result is still returned.
        /// </summary>
        private static async Task LogErrorInfo(HttpWebResponse response)
        {
            try
            {
                var resultStr = await WebRequestHelper.ReadStringResponseAsync(response);
                ComLogHelper.Info(typeof(AbstractServiceBase),
                    resultStr);

            }
            catch (Exception ex)
            {
                ComLogHelper.Error(typeof(AbstractServiceBase), ex);
            }
        }

    }


}
