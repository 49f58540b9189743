/*
 * Sends results and events from .NET to page script. Callback results are wrapped in a
 * CallbackInfo with a success or fail code, serialized to JSON and passed as one string argument.
 * Events are dispatched by calling window.wjsSdk.triggerEvent in the main frame.
 */
using CefSharp;
using Common.CommonLibrary.Extensions;

namespace CommonLibrary.CefSharp
{
    public static class CefSharpExtensions
    {
        /// <summary>
        /// Returns false without running anything while the main frame can't execute script. A true
        /// result only means the call was queued, not that the page handled it.
        /// </summary>
        public static bool NotifyEvent(this IWebBrowser browser, string eventName, string @params = null)
        {
            bool res = browser.CanExecuteJavascriptInMainFrame;
            if (res)
            {
                // A null params sends only the event name, so the script function receives a
                // single argument.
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

        public static void NotifySuccess(this IJavascriptCallback callback, object data = null, string msg = null)
        {
            var result = CreateSuccessCallbackInfo(data, msg).JsonSerializeObject();
            // A callback that can no longer execute drops the result without any error.
            if (callback.CanExecute)
            {
                callback.ExecuteAsync(result);
            }
        }

        /// <summary>
        /// code defaults to SendCode.Error, so callers pass it only to report a different failure
        /// code.
        /// </summary>
        public static void NotifyFail(this IJavascriptCallback callback, object data = null, string msg = null, SendCode code = SendCode.Error)
        {
            var info = CreateFailCallbackInfo(data, msg, code);
            if (callback.CanExecute)
            {
                callback.ExecuteAsync(info.JsonSerializeObject());
            }
        }



        private static CallbackInfo<object> CreateFailCallbackInfo(object data, string msg, SendCode code)
        {
            return new CallbackInfo<object>()
            {
                Code = code,
                Data = data,
                Msg = msg
            };
        }

        private static CallbackInfo<object> CreateSuccessCallbackInfo(object data, string msg = null)
        {
            return new CallbackInfo<object>()
            {
                Code = SendCode.Success,
                Data = data,
                Msg = msg
            };
        }
    }
}
