/*
 * File message element mapping file_elem_ keys: local path and name, size, file id, business id,
 * download flag, URL and task id. The size is a long here, unlike SoundElem's int.
 */
#region

using Common.IM.Enums;
using Common.IM.TIMEnum;
using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 文件消息类型
    /// </summary>

    public class FileElem : Common.IM.TIMEntity.Message.Elem.Elem
    {
        /// <summary>
        /// 文件消息类型
        /// </summary>

        public override TIMElemType Type { get; set; } = TIMElemType.File;

        /// <summary>
        /// 文件路径
        /// </summary>

        [JsonProperty("file_elem_file_path")]
        public string FilePath { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>

        [JsonProperty("file_elem_file_name")]
        public string FileName { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        [JsonProperty("file_elem_file_size")]
        public long FileSize { get; set; }

        /// <summary>
        /// Id of the file as a string; ToString prints it first.
        /// </summary>
        [JsonProperty("file_elem_file_id")]
        public string FileId { get; set; }

        /// <summary>
        /// 业务id TIMFileType：group file为4; c2c file为9
        /// </summary>
        [JsonProperty("file_elem_business_id")]
        public int BusinessId { get; set; }

        /// <summary>
        /// 文件下载状态 下载完成为kTIM_ELEM_DOWNLOAD_SUCC(1)
        /// </summary>
        [JsonProperty("file_elem_download_flag")]
        public int DownloadFlag { get; set; }

        /// <summary>
        /// 文件url
        /// </summary>

        [JsonProperty("file_elem_url")]
        public string Url { get; set; }

        /// <summary>
        /// Task id is a string here, while ImageElem's task id is an int.
        /// </summary>
        [JsonProperty("file_elem_task_id")]
        public string TaskId { get; set; }

        /// <summary>
        /// Log text in which null fields print as empty; e.g. an element with only FileName a.txt
        /// and FileSize 10 prints
        /// fileId=,fileName=a.txt,DownloadFlag=0,filesize=10,url=,localpath=.
        /// </summary>
        public override string ToString() { return $"fileId={FileId},fileName={FileName},DownloadFlag={DownloadFlag},filesize={FileSize},url={Url},localpath={FilePath}"; }
    }
}
