/*
 * Envelope serialized to JSON as code, msg and data, and passed back to page callbacks with a
 * payload of type T.
 */
using CommonLibrary.CefSharp;
using Newtonsoft.Json;

namespace CommonLibrary.CefSharp
{
    public class CallbackInfo<T>
    {
        [JsonProperty("code")]
        public SendCode Code { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }


        [JsonProperty("data")]
        public T Data { get; set; }

    }
}
