/*
 * Loads the native SDK library from a folder chosen by process bitness the first time the class is
 * used. Init then stores the app id, makes sure a per-user data folder exists, and passes that
 * folder as both log and config path to the native initialisation.
 */
using System;
using System.Runtime.InteropServices;

using Common.CommonLibrary.Extensions;
using Common.IM.Extensions;

namespace Common.IM
{
    public static class IMManager
    {
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        static extern IntPtr LoadLibrary(string path);

        static IMManager()
        {
            var path = AppDomain.CurrentDomain.BaseDirectory;
            // In a 64-bit process this gives BaseDirectory\ImSdk\Win64\imsdk.dll, otherwise the
            // Win32 folder.
            path = System.IO.Path.Combine(path, "ImSdk", (Environment.Is64BitProcess ? "Win64" : "Win32"), "imsdk.dll");
            LoadLibrary(path);
        }

        internal static uint AppId { get; set; }

        /// <summary>
        /// 初始化引擎
        /// </summary> 
        public static bool Init(uint appId)
        {
            AppId = appId;

            //配置文件路径
            var path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ElleTia", "ImDatas");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            //日志文件路径
            var config = new { log_path = path, cfg_path = path }.JsonSerializeObject();
            // The out result is not used here, so callers get only the boolean.
            return NativeTIm.TIMInit(appId, config).IsResultSuccess(out TIMEnum.TIMResult result);
        }
    }
}
