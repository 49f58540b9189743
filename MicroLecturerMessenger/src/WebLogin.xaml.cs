/*
 * Shows a login window that hosts an H5 page. The constructor resolves a LoginBoundObject through
 * the locator, so the container must already be built, and binds it to H5Control with the login
 * URL. When the page calls SetUserInfo, the JSON is stored in the shared LoginInfo and the window
 * closes.
 */
using Autofac;
using CefSharp;
using CommonLibrary.CefSharp;
using CommonLibrary.CefSharp.Controls;
using Common.CommonLibrary.Extensions;
using Common.Model;
using Common.Model.Login;
using Common.ServiceLocator;
using MicroLecturer.Model;
using System.Windows;

namespace MicroLecturerMessenger
{
    /// <summary>
    /// weblogin.xaml 的交互逻辑
    /// </summary>
    public partial class WebLogin : Window
    {
        private LoginBoundObject _loginBound;
        public WebLogin()
        {
            InitializeComponent();
            _loginBound = AutofacLocator.Current.Resolve<LoginBoundObject>();
            _loginBound.Init(H5Control, GetLoginUrl());
        }

        public event LoginSuccessHandel LoginSuccess;

        private string GetLoginUrl()
        {   
            return CommonDataHelper.H5Url + @"/login/index.html";
        }
    }

    class LoginBoundObject : AbstractBoundObject
    {
        private readonly LoginInfo _loginInfo;
        public LoginBoundObject(LoginInfo loginInfo)
        {
            _loginInfo = loginInfo;
        }

        /// <summary>
        ///设置用户登录信息
        /// </summary>
        /// <param name="options"></param>
        /// <param name="callback"></param>
        public void SetUserInfo(string options, IJavascriptCallback callback)
        {
            // LoginInfo is a container singleton, so any code resolving it afterwards sees both
            // the parsed parameters and the raw JSON.
            _loginInfo.Param = options.JsonDeserializeObject<LoginResultParam>();
            _loginInfo.LoginJson = options;

            // CefSharp calls bound methods off the UI thread, so closing the window is marshalled
            // through the control's Dispatcher.
            h5Control.Dispatcher.Invoke(() => { GetWindow().Close(); });
        }
    }

    public delegate void LoginSuccessHandel(LoginResultParam param);
}
