/*
 * Video element under video_elem_ keys in two halves: the video itself (type, size, duration,
 * local path, id, download flag, URL) and its snapshot image (type, size, width, height, local
 * path, id, download flag, URL), plus a business id and a task id. Each half has its own download
 * flag, so the video and the snapshot are tracked separately. Sizes, dimensions and duration are
 * ints, and both format fields are strings. Elem's converter creates this class when elem_type is
 * Video, and new instances report Video by default.
 */
#region

using Common.IM.TIMEnum;
using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 小视频消息类型
    /// </summary>

    public class VideoElem : Common.IM.TIMEntity.Message.Elem.Elem
    {
        /// <summary>
        /// 小视频消息类型
        /// </summary>

        public override TIMElemType Type { get; set; } = TIMElemType.Video;

        /// <summary>
        /// 视频格式
        /// </summary>

        [JsonProperty("video_elem_video_type")]
        public string VideoType { get; set; }

        /// <summary>
        /// 视频大小
        /// </summary>

        [JsonProperty("video_elem_video_size")]
        public int VideoSize { get; set; }

        /// <summary>
        /// 视频时长
        /// </summary>

        [JsonProperty("video_elem_video_duration")]
        public int VideoDuration { get; set; }

        /// <summary>
        /// 视频存储路径
        /// </summary>

        [JsonProperty("video_elem_video_path")]
        public string VideoPath { get; set; }


        /// <summary>
        /// 视频ID
        /// </summary>

        [JsonProperty("video_elem_video_id")]
        public string VideoId { get; set; }

        /// <summary>
        /// 资源ID
        /// </summary>

        [JsonProperty("video_elem_business_id")]
        public int BusinessId { get; set; }


        /// <summary>
        /// 视频下载状态
        /// </summary>

        [JsonProperty("video_elem_video_download_flag")]
        public int VideoDownloadFlag { get; set; }

        /// <summary>
        /// 视频下载地址
        /// </summary>

        [JsonProperty("video_elem_video_url")]
        public string VideoUrl { get; set; }


        /// <summary>
        /// 截图类型
        /// </summary>

        [JsonProperty("video_elem_image_type")]
        public string ImageType { get; set; }

        /// <summary>
        /// 截图大小
        /// </summary>

        [JsonProperty("video_elem_image_size")]
        public int ImageSize { get; set; }

        /// <summary>
        /// 截图宽度
        /// </summary>

        [JsonProperty("video_elem_image_width")]
        public int ImageWidth { get; set; }

        /// <summary>
        /// 截图高度
        /// </summary>

        [JsonProperty("video_elem_image_height")]
        public int ImageHeight { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>

        [JsonProperty("video_elem_image_path")]
        public string ImagePath { get; set; }

        /// <summary>
        /// 图片id
        /// </summary>

        [JsonProperty("video_elem_image_id")]
        public string ImageId { get; set; }


        /// <summary>
        /// 图片下载状态
        /// </summary>

        [JsonProperty("video_elem_image_download_flag")]
        public int ImageDownloadFlag { get; set; }

        /// <summary>
        /// 截图下载地址
        /// </summary>

        [JsonProperty("video_elem_image_url")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// Task id kept as a string, matching FileElem and SoundElem but not ImageElem, whose task
        /// id is an int; code that handles task ids from several element kinds must allow for both
        /// types.
        /// </summary>
        [JsonProperty("video_elem_task_id")]
        public string TaskId { get; set; }
    }
}
