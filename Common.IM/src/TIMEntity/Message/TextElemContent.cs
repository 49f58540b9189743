/*
 * Holds a text element's content string and font style, which Newtonsoft.Json reads and writes
 * under the content and font_style keys.
 */
using Common.IM.TIMEnum;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Common.IM.TIMEntity.Message
{
    public class TextElemContent
    {
        public TextElemContent(){ }

        /// <summary>文本</summary>
        [JsonProperty("content")]
        public string Content{get;set;}
        /// <summary>样式</summary>
        [JsonProperty("font_style")]
        public FontStyleInfo Styles{get;set;}
    }
}
