/*
 * Image element holding three renditions, original, thumbnail and large, each with id, height,
 * width, size and download URL, plus the local original path, compression level, format and a task
 * id, all under image_elem_ keys. Types differ across renditions: the original's height and width
 * are strings and its size a long, while thumbnail and large dimensions and sizes are ints. Code
 * that compares sizes or computes aspect ratios across renditions must therefore parse the
 * original's height and width first. The task id is an int here, unlike the string task ids of
 * FileElem and VideoElem.
 */
#region

using Common.IM.TIMEnum;
using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 图片消息类型
    /// </summary>

    public class ImageElem : Common.IM.TIMEntity.Message.Elem.Elem
    {
        /// <summary>
        /// 图片消息类型
        /// </summary>

        public override TIMElemType Type { get; set; } = TIMElemType.Image;

        /// <summary>
        /// 原图存储路径
        /// </summary>

        [JsonProperty("image_elem_orig_path")]
        public string OrigPath { get; set; }

        /// <summary>
        /// 原图压缩等级
        /// </summary>

        [JsonProperty("image_elem_level")]
        public TIMImageLevel Level { get; set; }

        /// <summary>
        /// 原图格式
        /// </summary>

        [JsonProperty("image_elem_format")]
        public int Format { get; set; }

        /// <summary>
        /// 原图id
        /// </summary>

        [JsonProperty("image_elem_orig_id")]
        public string OrigId { get; set; }

        /// <summary>
        /// 原图高度
        /// </summary>

        [JsonProperty("image_elem_orig_pic_height")]
        public string OrigPicHeight { get; set; }

        /// <summary>
        /// 原图宽度
        /// </summary>

        [JsonProperty("image_elem_orig_pic_width")]
        public string OrigPicWidth { get; set; }

        /// <summary>
        /// 原图大小
        /// </summary>

        [JsonProperty("image_elem_orig_pic_size")]
        public long OrigPicSize { get; set; }

        /// <summary>
        /// 缩略图id
        /// </summary>

        [JsonProperty("image_elem_thumb_id")]
        public string ThumbId { get; set; }

        /// <summary>
        /// 缩略图高度
        /// </summary>

        [JsonProperty("image_elem_thumb_pic_height")]
        public int ThumbPicHeight { get; set; }

        /// <summary>
        /// 缩略图宽度
        /// </summary>

        [JsonProperty("image_elem_thumb_pic_width")]
        public int ThumbPicWidth { get; set; }

        /// <summary>
        /// 缩略图大小
        /// </summary>

        [JsonProperty("image_elem_thumb_pic_size")]
        public int ThumbPicSize { get; set; }

        /// <summary>
        /// 大图id
        /// </summary>

        [JsonProperty("image_elem_large_id")]
        public string LargeId { get; set; }

        /// <summary>
        /// 大图高度
        /// </summary>

        [JsonProperty("image_elem_large_pic_height")]
        public int LargePicHeight { get; set; }

        /// <summary>
        /// 大图宽度
        /// </summary>

        [JsonProperty("image_elem_large_pic_width")]
        public int LargePicWidth { get; set; }

        /// <summary>
        ///  大图大小
        /// </summary>

        [JsonProperty("image_elem_large_pic_size")]
        public int LargePicSize { get; set; }

        /// <summary>
        /// 原图下载地址
        /// </summary>

        [JsonProperty("image_elem_orig_url")]
        public string OrigUrl { get; set; }

        /// <summary>
        /// 缩略图下载地址
        /// </summary>

        [JsonProperty("image_elem_thumb_url")]
        public string ThumbUrl { get; set; }

        /// <summary>
        /// 大图下载地址
        /// </summary>

        [JsonProperty("image_elem_large_url")]
        public string LargeUrl { get; set; }

        /// <summary>
        /// 任务id
        /// </summary>

        [JsonProperty("image_elem_task_id")]
        public int TaskId { get; set; }

        /// <summary>
        /// Log text built from the thumbnail fields plus the local original path; the original and
        /// large renditions do not appear. Example: ThumbId t1, ThumbPicSize 2048, ThumbPicWidth
        /// 120 and ThumbPicHeight 90 with no URL prints
        /// thumbid=t1,size=2048,w=120,h=90,url=,localpath= followed by OrigPath, empty when that is
        /// null.
        /// </summary>
        public override string ToString() { return $"thumbid={ThumbId},size={ThumbPicSize},w={ThumbPicWidth},h={ThumbPicHeight},url={ThumbUrl},localpath={OrigPath}"; }
    }
}
