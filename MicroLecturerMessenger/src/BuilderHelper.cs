/*
 * Builds the application's Autofac container and publishes it to AutofacLocator, so code that is
 * not constructor-injected can resolve from it. A caller may add registrations through an optional
 * action, then the fixed registrations below are added and the container is built. Most shared
 * services (login info, IM client, function managers, service client) are single instances, while
 * the login window types are created fresh per resolve.
 */
using Autofac;
using CommonLibrary.CefSharp;
using Common.CommonLibrary.FunctionControl;
using Common.IM;
using Common.Model;
using Common.Model.Login;
using Common.ServiceLocator;
using Common.ServiceWeb;
using MicroLecturer.Views;
using MicroLecturerLive.View;
using MicroLecturerMessenger;
using System.Threading;
using System.Windows;
using WjsCourseQA;

namespace MicroLecturerMessenger
{
    public static class BuilderHelper
    {
        /// <summary>
        /// 创建IOC容器
        /// </summary>
        /// <param name="action">附加的注册动作</param>
        public static IContainer CreateContainer(System.Action<ContainerBuilder> action = null)
        {
            var builder = new ContainerBuilder();
            // The caller's action runs before the fixed registrations, so for a service registered
            // in both places Autofac's last-registration-wins default makes the fixed one here the
            // default.
            if (action != null)
            {
                action(builder);
            }
            configureBuilder(builder);
            return builder.Build().SetLocatorProvider();
        }

        /// <summary>
        /// 注册IOC
        /// </summary>
        static ContainerBuilder configureBuilder(ContainerBuilder builder)
        {
            // Captured from whichever thread calls CreateContainer; only a call from the UI thread
            // gives view models the UI context, and a thread without one yields null.
            var syncContext = SynchronizationContext.Current;
            // 注册直播IOC
            builder.ConfigureLiveBuilder();
            // 注册一个UI线程同步上下文，这样在VM里面就可以调用UI线程来改变数据了
            builder.Register(c => syncContext).SingleInstance();
            //注册IMClient
            builder.RegisterType<IMClient>().SingleInstance();
            //注册问答
            builder.RegisterQAType();

            builder.ConfigureIMBuilder();

            //登录对象
            builder.RegisterType<LoginInfo>().SingleInstance();

            //注册CefshHandel
            builder.RegisterCefSharpHandel();
            // Registered without SingleInstance, so each resolve creates a new object, but every
            // LoginBoundObject receives the same single LoginInfo.
            builder.RegisterType<LoginBoundObject>();
            builder.RegisterType<WebLogin>();

            //一体包注册
            builder.RegisterType<FunctionEntityManager>().SingleInstance();//功能管理类

            builder.RegisterType<IMConnectEntityManager>().SingleInstance();

            builder.RegisterType<WindowFunctionEntity>();

            //注册针对Service的连接
            builder.RegisterType<DefaultServiceClient>().As<AbstractServiceBase>().SingleInstance();

            return builder;
        }

        // 设置提供者
        private static IContainer SetLocatorProvider(this IContainer container)
        {
            // The provider closes over this container; a second CreateContainer call replaces it
            // with the newer container.
            AutofacLocator.SetLocatorProvider(() => container);
            return container;
        }
    }
}
