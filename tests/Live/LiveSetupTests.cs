/*
 * Checks the live module's setup. ConfigService reads its values from the test host's config file
 * and builds tool paths from the base directory and the process architecture. The Autofac
 * registrations made by ConfigureLiveBuilder are checked for the type and lifetime of each
 * service.
 */
using Autofac;
using Common.ServiceWeb;
using MicroLecturerLive.IServices;
using MicroLecturerLive.Services;
using MicroLecturerLive.View;
using Xunit;

namespace MicroLecturer.Tests.Live
{
    /// <summary>
    /// 读取测试宿主的配置（tests/App.config，复制为 testhost.dll.config）
    /// </summary>
    public class LiveSetupTests
    {
        /// <summary>
        /// The tool paths include the architecture folder that matches the running process.
        /// </summary>
        private static readonly string Arch = Environment.Is64BitProcess ? "x64" : "x86";

        [Fact]
        public void ConfigService_ReadsSettingsByDescriptionKeys_AndBuildsToolPaths()
        {
            var service = new ConfigService();

            var config = service.GetConfig();

            // The config is built once, and later calls return the same instance.
            Assert.Same(config, service.GetConfig());
            Assert.True(config.IsLive);
            Assert.Equal("vc2015", config.Vc2015Dir);
            Assert.Null(config.ServiceUrl);
            Assert.Equal(180000, config.LiveTimeout);
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            Assert.Equal(Path.Combine(baseDir, "ffmpeg", Arch, "ffmpeg.exe"), service.GetFFmpegPath());
            Assert.Equal(Path.Combine(baseDir, "ResourcesUpload", Arch, "ResourcesUpload.exe"), service.GetResourcesUploadFilePath());
            // This path starts from a configured absolute root rather than the base directory and
            // is normalized by GetFullPath.
            Assert.Equal(Path.GetFullPath(Path.Combine("/opt/MicroLecturer", Arch, "MicroLecturer.exe")), service.GetMicroLecturerFilePath());
        }

        [Fact]
        public async Task Container_ResolvesTheLiveServices()
        {
            var builder = new ContainerBuilder();
            builder.ConfigureLiveBuilder();
            // The services resolved below get this one shared client for their AbstractServiceBase
            // dependency.
            builder.RegisterType<DefaultServiceClient>().As<AbstractServiceBase>().SingleInstance();
            using var container = builder.Build();

            Assert.IsType<LiveService>(container.Resolve<ILiveService>());
            // IConfigService is a single instance, so two resolves return the same object.
            Assert.Same(Assert.IsType<ConfigService>(container.Resolve<IConfigService>()), container.Resolve<IConfigService>());
            var mix = Assert.IsType<MixTranCodeBuilder>(container.Resolve<IMixTranCodeBuilder>());
            Assert.False(await mix.StopMixTranCode()); // built with the container's client: no address, a failed reply, no exception
            // IMixTranCodeBuilder gives a new builder on each resolve, so callers never share
            // builder state.
            Assert.NotSame(container.Resolve<IMixTranCodeBuilder>(), container.Resolve<IMixTranCodeBuilder>());
        }
    }
}
