#region

using Common.IM.TIMEnum;
using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 语音消息类型
    /// </summary>

    public class SoundElem : Common.IM.TIMEntity.Message.Elem.Elem
    {
        /// <summary>
        /// 语音消息类型
        /// </summary>

        public override TIMElemType Type { get; set; } = TIMElemType.Sound;

        /// <summary>
        /// 文件路径
        /// </summary>
        [JsonProperty("sound_elem_file_path")]
        public string FilePath { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>

        [JsonProperty("sound_elem_file_size")]
        public int FileSize { get; set; }

        /// <summary>
        /// 语音时间
        /// </summary>
        [JsonProperty("sound_elem_file_time")]
        public int FileTime { get; set; }

        /// <summary>
        /// FileSize and FileTime above are int, so any JSON number outside the int range cannot be
        /// read into them.
        /// </summary>
        [JsonProperty("sound_elem_file_id")]
        public string FileId { get; set; }


        /// <summary>
        /// 业务id TIMFileType：group file为4; c2c file为9
        /// </summary>

        [JsonProperty("sound_elem_business_id")]
        public int BusinessId { get; set; }

        /// <summary>
        /// 文件下载状态 下载完成为kTIM_ELEM_DOWNLOAD_SUCC(1)
        /// </summary>

        [JsonProperty("sound_elem_download_flag")]
        public int DownloadFlag { get; set; }

        /// <summary>
        /// 文件url
        /// </summary>
        [JsonProperty("sound_elem_url")]
        public string Url { get; set; }

        /// <summary>
        /// TaskId is a string here, while ImageElem reads its task id as an int. The JSON value
        /// must fit the type declared in each class.
        /// </summary>
        [JsonProperty("sound_elem_task_id")]
        public string TaskId { get; set; }
    }
}
