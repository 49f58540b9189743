/*
 * A window-opening request holding a type converted through EnumDescriptionConverter, a url and
 * free-form data. Data is typed object, so Newtonsoft leaves it as a JObject or primitive, and
 * callers convert it themselves.
 */
using CommonLibrary.CefSharp.Controls;
using Common.CommonLibrary.Extensions;
using Common.CommonLibrary.Utils;
using Newtonsoft.Json;

namespace CommonLibrary.CefSharp.Model
{
    public class OpenWindowParam
    {
        [JsonProperty("type"), JsonConverter(typeof(EnumDescriptionConverter))]
        public OpenWindowType Type { get; set; }


        [JsonProperty("url")]
        public string Url { get; set; }

        
        [JsonProperty("data")]
        public object Data { get; set; }
    }
}
