/*
 * Loads the application's appSettings once into a ConfigInfo and turns its directory settings into
 * absolute paths to executables that depend on the process architecture. GetConfig caches the
 * first load in _info, so later edits to the settings are not picked up. GetDir reads one
 * directory value through the caller's selector, roots a relative value at the application base
 * directory, appends an x64 or x86 subfolder and normalizes the result. GetFFmpegDir and the three
 * file-path methods all resolve through GetDir.
 */
using MicroLecturerLive.IServices;
using MicroLecturerLive.Models.Config;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace MicroLecturerLive.Services
{
    public class ConfigService : IConfigService
    {
        /// <summary>
        /// Holds the result of the first GetConfig and is null until then; with no lock, two first
        /// calls made at once may each load the settings.
        /// </summary>
        private ConfigInfo _info;
        public ConfigInfo GetConfig()
        {
            return _info ?? (_info = GetConfigLocal<ConfigInfo>());
        }

        public string GetFFmpegPath()
        {
            return Path.Combine(GetFFmpegDir(), "ffmpeg.exe");
        }

        public string GetFFmpegDir()
        {
            return GetDir(info => info.FfmpegDir);
        }

        public string GetMicroLecturerFilePath()
        {
            return Path.Combine(GetDir(info => info.MicroLecturerDir), "MicroLecturer.exe");
        }

        public string GetResourcesUploadFilePath()
        {
            return Path.Combine(GetDir(info => info.ResourcesUploadDir), "ResourcesUpload.exe");
        }

        public string GetDir(Func<ConfigInfo, string> getDirValue)
        {
            var config = GetConfig();

            var dir = getDirValue(config);

            if (!Path.IsPathRooted(dir))
            {
                dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dir);
            }

            // Example: the value "tools\ffmpeg" in a 64-bit process with base "C:\app\" becomes
            // "C:\app\tools\ffmpeg\x64".
            dir = Path.Combine(dir, Environment.Is64BitProcess ? "x64" : "x86");
            dir = Path.GetFullPath(dir);
            return dir;
        }

        private T GetConfigLocal<T>()
        {
            //获取appsetting.config
            var appSettings = ConfigurationManager.AppSettings;
            //读取appsetting.config的所有key
            var keys = appSettings.AllKeys;
            var infoObj = Activator.CreateInstance<T>();
            var properties = infoObj.GetType().GetProperties();
            //遍历当前类型的公共属性
            foreach (var propertyInfo in properties)
            {
                // A property is filled only when its DescriptionAttribute text matches an
                // appSettings key; every other property keeps its default. Convert.ChangeType
                // throws when the text cannot be converted, for example "abc" into an int.
                var description = propertyInfo.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>();
                if (description != null && keys.Contains(description.Description))
                {
                    //更改当前属性值类型
                    var dataValue = Convert.ChangeType(appSettings[description.Description], propertyInfo.PropertyType);
                    propertyInfo.SetValue(infoObj, dataValue);
                }
            }

            return infoObj;
        }
    }
}
