/*
 * Face (emoticon) element: an integer index and a string buffer read from face_elem_ keys.
 */
#region

using Common.IM.TIMEnum;
using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 表情消息类型
    /// </summary>

    public class FaceElem : Common.IM.TIMEntity.Message.Elem.Elem
    {
        /// <summary>
        /// 表情消息类型
        /// </summary>

        public override TIMElemType Type { get; set; } = TIMElemType.Face;

        /// <summary>
        /// 表情索引，用户自定义
        /// </summary>

        [JsonProperty("face_elem_index")]
        public int Index { get; set; }

        /// <summary>
        /// 额外数据
        /// </summary>
        [JsonProperty("face_elem_buf")]
        public string Buf { get; set; }

        /// <summary>
        /// Prints only the index, so Index 3 gives "3"; Buf is left out of the text.
        /// </summary>
        public override string ToString() { return $"{Index}"; }
    }
}
