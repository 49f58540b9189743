/*
 * Startup for a WPF messenger client. Application_Startup first subscribes to the exit messages,
 * then ApplicationStart runs its steps in order: it prepares CefSharp and the live SDK, runs the
 * update check, builds the Autofac container and shows the login dialog. After a login it sets up
 * analytics and the HTTP token, hooks the global exception handlers, and opens the main view only
 * if a per-user mutex shows no other instance for that user. The static SystemMutex obtained by
 * that check is released by UnLogin on exit and in the Application-level crash handler.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Autofac;
using System.Threading;
using System.Windows.Documents;
using Common.CommonLibrary;
using Common.CommonLibrary.FunctionControl;
using GalaSoft.MvvmLight.Command;
using WjsCourseQA;
using CefSharp;
using CommonLibrary.CefSharp;
using Common.Log;
using MicroLecturer.ViewModel;
using Common.IM;
using DialogView;
using Common.Model.Login;
using Common.ServiceWeb;
using Common.ServiceLocator;
using UpdateDetection.Model;
using UpdateDetection;
using Microsoft.Win32;
using MessageBox = System.Windows.MessageBox;
using MicroLecturer.Model;
using Newtonsoft.Json;
using MicroLecturer.Views;
using MicroLecturerLive.View;
using SensorsAnalyticsYN;
using System.IO;
using System.Windows.Media;
using System.Windows.Interop;

namespace MicroLecturerMessenger
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {

        /// <summary>
        /// Prefix of the per-user mutex name; for user id "42" the name is "WJSmessenger_42".
        /// </summary>
        private static readonly string AppName = "WJSmessenger";
        /// <summary>
        /// Static, filled by the out parameter in CheckUserIsLogin so later UnLogin calls release
        /// the same handle.
        /// </summary>
        static Mutex SystemMutex;
        /// <summary>
        /// Stays null until the mutex check passes, which is why CloseMutex tests it.
        /// </summary>
        IMMsgMainView _mainView;

        #region 系统锁定检测
        /// <summary>
        /// Only writes lock and unlock to the log; every other switch reason is ignored.
        /// </summary>
        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            switch (e.Reason)
            {
                case SessionSwitchReason.SessionLock:
                    ComLogHelper.Info("Windows系统锁定");
                    break;
                case SessionSwitchReason.SessionUnlock:
                    ComLogHelper.Info("Windows系统解锁");
                    break;
                default:
                    break;
            }
        }
        #endregion
        private void ApplicationStart()
        {
            // Resolvers are set up before anything that resolves CefSharp or live SDK types,
            // including the container built below.
            CefSharpInitHelper.InitResolver();
            LiveSdkHelper.InitResolver();

            // If the completion handler reports IsExit, the process ends there via
            // Environment.Exit.
            GetUpdate();
            IContainer container = BuilderHelper.CreateContainer();

            // int.Parse throws if the app.config key is missing or not numeric, and the global
            // exception handlers are only attached later, at LoadExceptionHandel.
            CefSharpInitHelper.InitSettings(int.Parse(ConfigurationManager.AppSettings["cefsharpDebugPort"]));

            // Must come before the login dialog: under WPF's default mode, closing that last open
            // window would shut the application down before the main view exists.
            this.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
            PopupOpenRightHelper.SetOpenRight();
            // Forces software rendering for every window in the process.
            RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
            InitYnDataAnalytics();
            container.Resolve<WebLogin>().ShowDialog();

            LoginInfo loginInfo = container.Resolve<LoginInfo>();
            // A null Param means the dialog closed without a successful login, so the process ends
            // with code 0.
            if (loginInfo.Param == null)
            {
                Environment.Exit(0);
                return;
            }
            SetDataAnalytics(loginInfo.Param);
            SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);

            AbstractServiceBase httpService = container.Resolve<AbstractServiceBase>();
            httpService.SetAddress(CommonDataHelper.ServiceUrl);
            // Param is cast to LoginToken here but passed as LoginResultParam elsewhere; an object
            // that is not a LoginToken throws InvalidCastException.
            httpService.InitToken(loginInfo.GetId(), ((LoginToken)loginInfo.Param).Token);

            this.LoadExceptionHandel();

            PlatformLoginHander(loginInfo.Param);
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Handlers are registered first so exit messages sent while startup runs are already
            // handled.
            this.RegistEvents();
            this.ApplicationStart();
        }

        private void RegistEvents()
        {
            Messenger.Default.Register<object>(this, MessengTokenOfUI.ExitApp, obj =>
            {
                this.ExitProgram();
            });
            Messenger.Default.Register<object>(this, MessengTokenOfUI.OtherPlaceLogin, obj =>
            {
                this.ExitProgram();
            });
        }

        private void PlatformLoginHander(LoginResultParam loginParm)  //验证能否登录
        {
            // True means another instance already holds this user's mutex; Shutdown is called
            // explicitly because ShutdownMode is OnExplicitShutdown.
            if (CheckUserIsLogin(loginParm.UserInfo.Id))
            {
                DialogHelper.ShowDialog("你已在本机登录。", ShowButtonFlag.Ok, "确定", "确定", null);
                System.Windows.Application.Current.Shutdown(-1);
            }
            else
            {
                _mainView = AutofacLocator.Current.Resolve<IMMsgMainView>();
                _mainView.RunMode(0);
                _mainView.Show();
                // The IMClient event only shows the notice; exiting happens only when the
                // OtherPlaceLogin message reaches RegistEvents.
                AutofacLocator.Current.Resolve<IMClient>().OtherPlaceLogin += () => {
                    _mainView.ShowOtherLogin();
                };
            }
        }

        private void GetUpdate()
        {
            UpdateDetectionHelper helper = new UpdateDetectionHelper();
            helper.UpdateDetectionCompleted += HelperOnUpdateDetectionCompleted;
            helper.UpdateDetectionHint += HelperOnUpdateDetectionHint;
            helper.GetDependProVersionCode();
        }


        private void HelperOnUpdateDetectionHint(Type type, string msg)
        {
            ComLogHelper.Info(type, msg);
        }

        private void HelperOnUpdateDetectionCompleted(object sender, UpdateArgs e)
        {

            // Completion events from any other sender are ignored.
            if (!(sender is UpdateDetectionHelper))
            {
                return;
            }

            if (!string.IsNullOrEmpty(e.ErrorMessage))
            {
                ComLogHelper.Error(this.GetType(), "更新中出现的问题：" + e.ErrorMessage);
            }

            // Checked after the error is logged, so an update that fails and asks to exit still
            // ends the process.
            if (e.IsExit)
            {
                Environment.Exit(0);
                return;
            }
        }

        private void LoadExceptionHandel()
        {
            // Three hooks: two for exceptions on the dispatcher and one for any thread in the
            // AppDomain.
            Current.DispatcherUnhandledException += Application_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Current.Dispatcher.UnhandledException += Dispatcher_UnhandledException;
        }

        private void ShowException()
        {
            // The modal box blocks until OK is pressed; the process then exits with code 0.
            MessageBox.Show("很抱歉，当前程序遇到一些问题，该操作已经终止，需要退出重启！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            Environment.Exit(0);
        }

        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            var exception = e.Exception as System.Runtime.InteropServices.COMException;
            // A COMException with exactly this error code is marked handled and execution
            // continues; every other exception ends the process.
            if (exception != null && exception.ErrorCode == -2147221040)
            {
                e.Handled = true;
                return;
            }
            // Unlike the Dispatcher hook, this handler releases the user mutex before exiting.
            IsUserLogin.UnLogin(SystemMutex);
            ComLogHelper.Error(this.GetType(), "全局未处理的异常1:", e.Exception);
            this.ShowException();
        }

        private void Dispatcher_UnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            var exception = e.Exception as System.Runtime.InteropServices.COMException;
            if (exception != null && exception.ErrorCode == -2147221040)
            {
                e.Handled = true;
                return;
            }
            ComLogHelper.Error(this.GetType(), "全局UI线程未处理的异常:", e.Exception);
            this.ShowException();
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may not be an Exception, so only its ToString text is logged.
            ComLogHelper.Error(this.GetType(), "全局未处理的异常3:" + e.ExceptionObject.ToString());
            this.ShowException();
        }

        bool CheckUserIsLogin(string userNo)
        {
            return IsUserLogin.IsLogin(AppName + "_" + userNo, out SystemMutex);   //直接判断能否创建部创建
        }

        private void ExitProgram()
        {
            // Dispatcher.Invoke runs CloseAll on the UI thread and waits for it, so every function
            // window is closed before the mutex is released.
            FunctionEntityManager functionEntityManager = AutofacLocator.Current.Resolve<FunctionEntityManager>();
            this.Dispatcher.Invoke(() => {
                functionEntityManager.CloseAll();
            });
            CloseMutex();
        }

        /// <summary>
        /// 关闭互斥量，只能启动当前一个程序
        /// </summary>
        void CloseMutex()
        {
            // Null when the login was rejected or the main view was never created.
            if(_mainView != null)
            {
                _mainView.ExitApp();
            }
            IsUserLogin.UnLogin(SystemMutex);
            // Environment.Exit then ends the process at once with code 0.
            Current.Shutdown(-1);
            Environment.Exit(0);
        }

        private YNDataAnalytics InitYnDataAnalytics()
        {
            YNDataAnalytics analytics = null;
            try
            {
                // Product and version codes come from Update\UpdateConfig.ini under the
                // application's base directory.
                string updateConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Update\UpdateConfig.ini");
                string productCode = IniHelper.ReadValue(updateConfigFile, "PreUpdateInfo", "ProductCode");
                string proVersionCode = IniHelper.ReadValue(updateConfigFile, "PreUpdateInfo", "ProVersionCode");
                analytics = YNDataAnalyticsManager.GetYNDataAnalytics(JsonConvert.SerializeObject, ProductLine.巡课宝_探针端, productCode, proVersionCode);
                YNDataAnalyticsLocator.SetCurrent(analytics);
            }
            catch (Exception ex)
            {
                // On any failure the locator is not set, so SetDataAnalytics later returns without
                // registering anything.
                ComLogHelper.Error(ex);
            }

            return analytics;
        }

        private void SetDataAnalytics(Common.Model.Login.LoginResultParam param)
        {
            YNDataAnalytics analytics = YNDataAnalyticsLocator.Current;
            if (analytics == null) { return; }

            analytics.RegisterUserId(param.UserInfo.Id);
            // The three lists stay parallel only for codes and names; party codes are filtered
            // separately.
            List<string> orgCodes = new List<string>();
            List<string> orgNames = new List<string>();
            List<string> businessPartyCodes = new List<string>();
            if (param.DefaultOrg != null)
            {
                orgCodes.Add(param.DefaultOrg.Id);
                orgNames.Add(param.DefaultOrg.OrgName);
            }
            // Example: DefaultOrg {Id "A", OrgName "North"} plus one list entry {Id "B", OrgName
            // null, IsDrareren true, BusinessPartyCode "P1"} gives codes "A,B", names "North," and
            // party codes "P1". The lists are not deduplicated, so a default org that also appears
            // in OrgList is added twice.
            if (param.OrgList?.Any() == true)
            {
                foreach (var item in param.OrgList)
                {
                    orgCodes.Add(item.Id);
                    orgNames.Add(item.OrgName ?? string.Empty);
                    // Only orgs with IsDrareren set and a non-empty BusinessPartyCode contribute.
                    // With none, the joined string is empty.
                    if (item.IsDrareren && !string.IsNullOrEmpty(item.BusinessPartyCode))
                    {
                        businessPartyCodes.Add(item.BusinessPartyCode);
                    }
                }
            }
            string orgCodeStrs = string.Join(",", orgCodes);
            string orgNameStrs = string.Join(",", orgNames);
            string businessPartyCodeStrs = string.Join(",", businessPartyCodes);
            //注册机构信息
            RegisterDataAnalytics(analytics, orgCodeStrs, orgNameStrs, businessPartyCodeStrs, param.DefaultOrg?.FromCode);
        }

        private static void RegisterDataAnalytics(YNDataAnalytics analytics, string orgCodeStrs, string orgNameStrs,
            string businessPartyCodeStrs, string fromBussionCode)
        {
            //注册机构信息
            analytics.RegisterOrgCode(orgCodeStrs, orgNameStrs);
            //注册当前启动方式是否为Auto
            analytics.RegisterRunType(true);
            //注册超级属性
            Dictionary<string, object> superProperties = new Dictionary<string, object>
            {
                { "fromBussionCode", fromBussionCode },
                { "thirdBusinessOrgCode" , businessPartyCodeStrs}
            };

            // These properties are registered once and passed as-is: fromBussionCode may be null,
            // and thirdBusinessOrgCode may be an empty string.
            analytics.RegisterSuperPropperties(superProperties);
        }
    }
}
