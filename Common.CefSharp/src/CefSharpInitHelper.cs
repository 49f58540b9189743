/*
 * Prepares the process for CefSharp. InitResolver hooks assembly resolution so that CefSharp
 * assemblies load from CefLib\x64 or CefLib\x86, matching process bitness. InitSettings then
 * configures and starts Cef, and RegisterCefSharpHandel adds the handler types that
 * AbstractBoundObject later resolves from the container. InitResolver has to run before
 * InitSettings, because InitSettings is where CefSharp types are first touched. The file scheme is
 * served by CefSharpSchemeHandlerFactory, which returns files straight from disk.
 */
using Autofac;
using CefSharp;
using CefSharp.Wpf;
using Common.CommonLibrary;
using CommonLibrary.CefSharp.Handler;
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace CommonLibrary.CefSharp
{
    public static class CefSharpInitHelper
    {
        public static void InitResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve += Resolver;
        }

        /// <summary>
        /// NoInlining keeps this method's CefSharp references from being compiled into its caller.
        /// CefSharp assemblies are therefore requested only when this method runs, after the
        /// resolver is in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitSettings(int debugPort)
        {
            // Set before Cef.Initialize. Legacy binding lets script use objects registered from
            // .NET, such as localJs, without binding them explicitly first.
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;

            var settings = new CefSettings();
            settings.Locale = "zh_CN";
            settings.PackLoadingDisabled = false;
            settings.MultiThreadedMessageLoop = true;
            settings.WindowlessRenderingEnabled = true;
            // A fresh GUID folder under the temp path on every start, so cache and cookies don't
            // carry over between runs.
            settings.CachePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            settings.CefCommandLineArgs.Add("enable-media-stream", "1");
            settings.CefCommandLineArgs.Add("enable-begin-frame-scheduling", "1");
            settings.CefCommandLineArgs.Add("disable-gpu", "1");
            settings.CefCommandLineArgs.Add("--ignore-urlfetcher-cert-requests", "1");
            settings.CefCommandLineArgs.Add("touch-events", "enabled");
            settings.CefCommandLineArgs.Add("--disable-features", "OutOfBlinkCors");

            // A zero or negative port leaves remote debugging off.
            if (debugPort > 0)
            {
                settings.RemoteDebuggingPort = debugPort;
            }

            settings.LogSeverity = LogSeverity.Disable;
            // The subprocess comes from the same architecture folder the resolver loads from, so
            // both sides match the process bitness.
            settings.BrowserSubprocessPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CefLib",
                 Environment.Is64BitProcess ? "x64" : "x86", "CefSharp.BrowserSubprocess.exe");

            settings.RegisterScheme(new CefCustomScheme()
            {
                SchemeName = "file",
                IsLocal = true,
                SchemeHandlerFactory = new CefSharpSchemeHandlerFactory()
            });


            // performDependencyCheck is false, so Initialize does not verify the native files
            // before starting.
            Cef.Initialize(settings, false, browserProcessHandler: null);

            // Web security stays on; only the H5 site of the settings may call the service of the settings across origins.
            if (Uri.TryCreate(ConfigurationManager.AppSettings["h5Url"], UriKind.Absolute, out var h5Uri)
                && Uri.TryCreate(ConfigurationManager.AppSettings["serviceUrl"], UriKind.Absolute, out var serviceUri))
            {
                // GetLeftPart(Authority) gives the scheme, host and any port of the H5 site as the
                // source origin. allowTargetSubdomains false limits the entry to the service host
                // itself. If either setting is missing or not absolute, no entry is added.
                Cef.AddCrossOriginWhitelistEntry(h5Uri.GetLeftPart(UriPartial.Authority), serviceUri.Scheme, serviceUri.Host, false);
            }
        }

        private static Assembly Resolver(object sender, ResolveEventArgs args)
        {
            if (args.Name.StartsWith("CefSharp"))
            {
                LoadVc2015Helper.Load();
                // Keeps the simple name before the first comma, so "CefSharp.Core, Version=...,
                // Culture=..." becomes "CefSharp.Core.dll".
                string assemblyName = args.Name.Split(new[] { ',' }, 2)[0] + ".dll";
                string archSpecificPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                                                       "CefLib",
                                                       Environment.Is64BitProcess ? "x64" : "x86",
                                                       assemblyName);

                // A missing file returns null, so this resolver supplies nothing and resolution
                // carries on without it.
                return File.Exists(archSpecificPath)
                           ? Assembly.LoadFile(archSpecificPath)
                           : null;
            }

            // Assemblies outside CefSharp are left to other resolvers.
            return null;
        }

        public static ContainerBuilder RegisterCefSharpHandel(this ContainerBuilder builder)
        {
            // Autofac's default per-dependency lifetime applies, so each Resolve in
            // AbstractBoundObject.Init creates a fresh handler. CefRequestHandler receives a
            // CefResourceRequestHandler through its constructor, and that handler in turn needs an
            // AbstractServiceBase from the container.
            builder.RegisterType<CefCancelMenuHandler>().As<IContextMenuHandler>();
            builder.RegisterType<CefKeyboardHandler>().As<IKeyboardHandler>();
            builder.RegisterType<CefRequestHandler>().As<IRequestHandler>();
            builder.RegisterType<CefResourceRequestHandler>().As<IResourceRequestHandler>();
            builder.RegisterType<ForbidDragHandler>().As<IDragHandler>();
            return builder;
        }
    }

    internal class CefSharpSchemeHandlerFactory : ISchemeHandlerFactory
    {
        public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
        {
            // For file URLs, LocalPath gives the disk path with escapes decoded. The MIME type
            // follows the file extension.
            var uri = new Uri(request.Url);
            var localPath = uri.LocalPath;
            var mimeType = Cef.GetMimeType(Path.GetExtension(localPath));

            if (File.Exists(localPath))
                return ResourceHandler.FromFilePath(localPath, mimeType);

            // A missing file answers 404 with a plain message.
            return ResourceHandler.ForErrorMessage("file not exists!", System.Net.HttpStatusCode.NotFound);
        }
    }
}
