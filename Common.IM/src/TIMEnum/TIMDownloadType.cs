/*
 * Kinds of downloadable resource (video thumbnail, file, video, sound), numbered from 0 with
 * Chinese descriptions.
 */
using System.ComponentModel;

namespace Common.IM.TIMEnum
{
    /// <summary>
    /// 下载的资源类型
    /// </summary>
    public enum TIMDownloadType
    {
        [Description("视频缩略图")]
        VideoThumb = 0,
        [Description("文件")]
        File = 1,
        [Description("视频")]
        Video = 2,
        [Description("声音")]
        Sound = 3,
    }
}
