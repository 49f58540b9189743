/*
 * Keeps one shared, lazily created settings object that reads update settings from
 * Update\UpdateConfig.ini under the application base directory. The first read of Config fills
 * each public property of UpdateConfigInfo by reflection, using the key of the same name in the
 * PreUpdateInfo section. The filled object is then cached until Clear drops the shared instance.
 * SaveRemineVersion writes one key back to the file and leaves the cache alone.
 */
using System;
using System.Reflection;
using UpdateDetection.Common;
using UpdateDetection.Model;

namespace UpdateDetection
{
    internal class UpdateConfig
    {
        private static UpdateConfig instance;
        internal static UpdateConfig Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UpdateConfig();
                }
                return instance;
            }
        }

        /// <summary>
        /// 配置文件路径
        /// </summary>
        private string configFile = string.Empty;

        private UpdateConfig()
        {
            string ini = @"Update\UpdateConfig.ini";
            // BaseDirectory normally ends with a separator, so plain concatenation gives a path
            // such as C:\App\Update\UpdateConfig.ini.
            configFile = string.Format(@"{0}{1}", AppDomain.CurrentDomain.BaseDirectory, ini);
        }

        /// <summary>
        /// 从ini文件读取配置
        /// </summary>
        /// <returns>更新配置</returns>
        private string ReadIniValue(IniHelper ini, string name)
        {
            string section = @"PreUpdateInfo";
            return ini.IniReadValue(section, name);
        }

        /// <summary>
        /// 保存不再提醒的版本
        /// </summary>
        public void SaveRemineVersion(string version)
        {
            // Writes the key that Config reads into RemineVersion, but configInfo is not updated,
            // so the cached value stays old until Clear runs.
            new IniHelper(configFile).IniWriteValue(@"PreUpdateInfo", "RemineVersion", version);
        }

        /// <summary>
        /// 清除Config
        /// </summary>
        public void Clear()
        {
            // Only the shared reference is dropped: the next Instance access builds a new object
            // whose Config reads the file again, while holders of the old object keep its cache.
            instance = null;
        }

        private UpdateConfigInfo configInfo;
        /// <summary>
        /// 更新配置
        /// </summary>
        public UpdateConfigInfo Config
        {
            get
            {
                if (configInfo != null)
                {
                    return configInfo;
                }
                else
                {
                    configInfo = new UpdateConfigInfo();

                    Type type = typeof(UpdateConfigInfo);
                    IniHelper ini = new IniHelper(configFile);
                    PropertyInfo[] properties = type.GetProperties();
                    foreach (PropertyInfo property in properties)
                    {
                        string value = ReadIniValue(ini, property.Name);

                        // Every value read is a string, so each property of UpdateConfigInfo has
                        // to be of type string, or SetValue throws.
                        property.SetValue(configInfo, value, null);
                    }
                    return configInfo;
                }
            }
        }
    }
}
