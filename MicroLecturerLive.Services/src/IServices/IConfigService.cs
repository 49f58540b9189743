using MicroLecturerLive.Models.Config;
using System;

namespace MicroLecturerLive.IServices
{
    /// <summary>
    /// 本地配置服务
    /// </summary>
    public interface IConfigService
    {
        /// <summary>
        /// 读取配置（appSettings），读过一次后缓存
        /// </summary>
        ConfigInfo GetConfig();

        /// <summary>
        /// ffmpeg.exe 的完整路径
        /// </summary>
        string GetFFmpegPath();

        /// <summary>
        /// ffmpeg 所在目录（含 x64/x86 子目录）
        /// </summary>
        string GetFFmpegDir();

        /// <summary>
        /// MicroLecturer.exe 的完整路径
        /// </summary>
        string GetMicroLecturerFilePath();

        /// <summary>
        /// ResourcesUpload.exe 的完整路径
        /// </summary>
        string GetResourcesUploadFilePath();

        /// <summary>
        /// 取配置中的目录：相对路径按程序目录，再加 x64/x86 子目录
        /// </summary>
        string GetDir(Func<ConfigInfo, string> getDirValue);
    }
}
