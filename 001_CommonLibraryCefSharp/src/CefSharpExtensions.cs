using CefSharp;
using Common.CommonLibrary.Extensions;

namespace CommonLibrary.CefSharp
{
    public static class CefSharpExtensions
    {
        public static bool NotifyEvent(this IWebBrowser browser, string eventName, string @params = null)
        {
            bool res = browser.CanExecuteJavascriptInMainFrame;
            if (res)
            {
                if (@params == null)
                {
                    browser.ExecuteScriptAsync("window.wjsSdk.triggerEvent", eventName);
                }
                else
                {
                    browser.ExecuteScriptAsync("window.wjsSdk.triggerEvent", eventName, @params);
                }
            }

            return res;
        }

        public static void NotifySuccess(this IJavascriptCallback callback, object obj = null, string msg = null)
        {
            var result = CreateSuccessCallbackInfo(obj, msg).JsonSerializeObject();
            if (callback.CanExecute)
            {
                callback.ExecuteAsync(result);
            }
        }

        public static void NotifyFail(this IJavascriptCallback callback, object obj = null, string msg = null, SendCode code = SendCode.Error)
        {
            var info = CreateFailCallbackInfo(obj, msg, code);
            if (callback.CanExecute)
            {
                callback.ExecuteAsync(info.JsonSerializeObject());
            }
        }



        private static CallbackInfo<object> CreateFailCallbackInfo(object obj, string msg, SendCode code)
        {
            return new CallbackInfo<object>()
            {
                Code = code,
                Data = obj,
                Msg = msg
            };
        }

        private static CallbackInfo<object> CreateSuccessCallbackInfo(object obj, string msg = null)
        {
            return new CallbackInfo<object>()
            {
                Code = SendCode.Success,
                Data = obj,
                Msg = msg
            };
        }
    }
}
