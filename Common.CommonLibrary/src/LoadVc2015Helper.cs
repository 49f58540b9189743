using System;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices;

namespace Common.CommonLibrary
{
    /// <summary>
    /// 加载 VC++ 2015 运行库（浏览器内核等原生库依赖它）
    /// </summary>
    public static class LoadVc2015Helper
    {
        private const uint LoadWithAlteredSearchPath = 0x8;
        private static readonly object Lock = new object();
        private static bool _loaded;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibraryEx(string fileName, IntPtr file, uint flags);

        /// <summary>
        /// 加载配置项 vc2015Dir 所指目录（相对路径以程序目录为基）中的全部 dll，只做一次
        /// </summary>
        public static void Load()
        {
            lock (Lock)
            {
                if (_loaded)
                {
                    return;
                }
                _loaded = true;

                var dir = ConfigurationManager.AppSettings["vc2015Dir"];
                if (string.IsNullOrEmpty(dir))
                {
                    return;
                }
                dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dir);
                if (!Directory.Exists(dir))
                {
                    return;
                }
                foreach (var file in Directory.GetFiles(dir, "*.dll"))
                {
                    LoadLibraryEx(file, IntPtr.Zero, LoadWithAlteredSearchPath);
                }
            }
        }
    }
}
