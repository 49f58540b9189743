/*
 * Text element with one content string; unlike its siblings, its Type has no initializer, so a new
 * TextElem reports the enum's default until Type is set.
 */
#region

using Common.IM.TIMEnum;
using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 文本消息类型
    /// </summary>

    public class TextElem : Common.IM.TIMEntity.Message.Elem.Elem
    {
        /// <summary>
        /// 文本消息类型
        /// </summary>

        public override TIMElemType Type { get; set; }

        /// <summary>
        /// 内容
        /// </summary>

        [JsonProperty("text_elem_content")]
        public string Content { get; set; }

        /// <summary>
        /// Returns Content as is, so a null Content gives null.
        /// </summary>
        public override string ToString() { return Content; }
    }
}
