/*
 * Registers the live services in Autofac: ConfigService as one shared instance, while LiveService
 * and MixTranCodeBuilder keep Autofac's default lifetime and get a new instance on every resolve.
 */
using Autofac;
using MicroLecturerLive.IServices;
using MicroLecturerLive.Services;

namespace MicroLecturerLive.View
{
    /// <summary>
    /// 直播的IOC注册
    /// </summary>
    public static class LiveBuilderHelper
    {
        /// <summary>
        /// 注册直播服务；MixTranCodeBuilder 有状态，每次解析得到新的实例
        /// </summary>
        public static ContainerBuilder ConfigureLiveBuilder(this ContainerBuilder builder)
        {
            builder.RegisterType<ConfigService>().As<IConfigService>().SingleInstance();
            builder.RegisterType<LiveService>().As<ILiveService>();
            builder.RegisterType<MixTranCodeBuilder>().As<IMixTranCodeBuilder>();
            return builder;
        }
    }
}
