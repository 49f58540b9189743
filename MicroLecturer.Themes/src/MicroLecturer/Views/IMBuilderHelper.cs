/*
 * Registers the IM main window, its view model and the two IM services in Autofac, each as a
 * single instance per container, so the window, the view model and its message subscription share
 * one TIMServercs and one DefaultIMService.
 */
using Autofac;
using Common.IM.IService;
using Common.IM.Service;
using MicroLecturer.IServices;
using MicroLecturer.Services;
using MicroLecturer.ViewModel;

namespace MicroLecturer.Views
{
    /// <summary>
    /// IM 模块的 IOC 注册
    /// </summary>
    public static class IMBuilderHelper
    {
        /// <summary>
        /// 注册 IM 主界面、视图模型与 IM 服务
        /// </summary>
        public static ContainerBuilder ConfigureIMBuilder(this ContainerBuilder builder)
        {
            builder.RegisterType<IMMsgMainView>().SingleInstance();
            builder.RegisterType<IMMsgMainViewModel>().SingleInstance();
            builder.RegisterType<DefaultIMService>().As<IIMService>().SingleInstance();
            builder.RegisterType<TIMServercs>().As<ITIMServercs>().SingleInstance();
            return builder;
        }
    }
}
