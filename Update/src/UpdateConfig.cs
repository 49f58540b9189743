/*
 * A lazily created single instance that reads and writes the updater's INI file under the
 * application base directory. Config loads every public property of UpdateConfigInfo from the
 * PreUpdateInfo section by reflection, once, and caches the result. SaveConfig writes only
 * ProVersionCode.
 */
using System;
using System.Reflection;
using UpdateDepend.Common;

namespace UpdateDepend
{
    class UpdateConfig
    {
        private static UpdateConfig instance = null;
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
        private string configFile = string.Empty;
        private string section = "PreUpdateInfo";
        private UpdateConfig()
        {
            var path = "Update\\UpdateConfig.ini";
            // BaseDirectory normally ends in a separator, so a base of C:\App\ gives
            // C:\App\Update\UpdateConfig.ini.
            configFile = string.Format("{0}{1}", AppDomain.CurrentDomain.BaseDirectory, path);
        }

        private string ReadIniValue(IniHelper ini, string name)
        {
            return ini.IniReadValue(section, name);
        }

        public void SaveConfig(string proVersionCode)
        {
            var ini = new IniHelper(configFile);
            // This writes straight to the file and leaves configInfo as it is, so Config keeps
            // returning the values it read before this call.
            var ret = ini.IniWriteValue(section, "ProVersionCode", proVersionCode);
            LogHelper.InfoLog(this.GetType(), string.Format("##Update Complete ,modify version={0},code={1}#", proVersionCode, ret));
        }

        private UpdateConfigInfo configInfo = null;
        public UpdateConfigInfo Config
        {
            get
            {
                if (configInfo != null)
                {
                    return configInfo;
                }
                configInfo = new UpdateConfigInfo();
                var infoType = typeof(UpdateConfigInfo);
                IniHelper ini = new IniHelper(configFile);
                foreach (var pro in infoType.GetProperties())
                {
                    var value = ReadIniValue(ini, pro.Name);
                    // The INI key is the property name. Values come back as strings, so each
                    // UpdateConfigInfo property must be a string, or SetValue throws.
                    pro.SetValue(configInfo, value, null);

                }
                return configInfo;
            }
        }
    }
}
