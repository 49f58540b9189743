/*
 * Hooks AppDomain.AssemblyResolve so that ManageLiteAV assemblies which normal probing misses are
 * loaded from the base directory's x64 or x86 folder, matching the process bitness; InitResolver
 * must run before the SDK is first used.
 */
using System;
using System.IO;
using System.Reflection;

namespace MicroLecturerLive.View
{
    /// <summary>
    /// 直播SDK（ManageLiteAV）的程序集从程序目录下的 x64/x86 子目录加载
    /// </summary>
    public static class LiveSdkHelper
    {
        public static void InitResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve += Resolver;
        }

        private static Assembly Resolver(object sender, ResolveEventArgs args)
        {
            if (args.Name.StartsWith("ManageLiteAV"))
            {
                // Keeps the text before the first comma: "ManageLiteAV, Culture=neutral" gives
                // ManageLiteAV.dll.
                string assemblyName = args.Name.Split(new[] { ',' }, 2)[0] + ".dll";
                string archSpecificPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                                                       Environment.Is64BitProcess ? "x64" : "x86",
                                                       assemblyName);

                return File.Exists(archSpecificPath)
                           ? Assembly.LoadFile(archSpecificPath)
                           : null;
            }

            return null;
        }
    }
}
