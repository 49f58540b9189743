using Newtonsoft.Json;

namespace Common.IM.TIMEntity.Message
{
    /// <summary>
    /// These defaults apply when built in code or when the JSON omits a field: black "#000000" at
    /// size 12. Only IsItalic has an explicit key.
    /// </summary>
    public class FontStyleInfo
    {
        /// <summary>
        /// 颜色的英文单词或十六进制数字，缺省值“#000000”，示例：#0000ff表示蓝色。
        /// </summary>
        public string Foreground { get; set; } = "#000000";

        /// <summary>
        /// 正文文字大小，缺省值12，示例：13。
        /// </summary>
        public int FontSize { get; set; } = 12;

        /// <summary>
        /// 是否有下划线
        /// </summary>
        public bool IsUnderline { get; set; }

        /// <summary>
        /// 是否是斜体
        /// </summary>
        [JsonProperty("isItalic")]
        public bool IsItalic { get; set; }

        /// <summary>
        /// 是否是加粗
        /// </summary>
        public bool IsBold { get; set; }
    }
}
