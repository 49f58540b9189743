/*
 * Window code-behind that sets the injected view model as data context and forwards to it: RunMode
 * connects, ExitApp logs out, and ShowOtherLogin alerts the user before sending the
 * OtherPlaceLogin message.
 */
using System.Windows;
using Common.Mvvm.Extensions;
using GalaSoft.MvvmLight.Messaging;
using MicroLecturer.Model;
using MicroLecturer.ViewModel;

namespace MicroLecturer.Views
{
    /// <summary>
    /// IM 主界面
    /// </summary>
    public partial class IMMsgMainView : Window
    {
        private readonly IMMsgMainViewModel _viewModel;

        public IMMsgMainView(IMMsgMainViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            this.RegisterDataContext(viewModel);
        }

        /// <summary>
        /// 运行主界面，0 为正常运行：连接 IM 并加载会话
        /// </summary>
        public async void RunMode(int mode)
        {
            // Because this is async void, callers cannot await the connection, and an exception
            // from ConnectAsync is raised on the captured context.
            await _viewModel.ConnectAsync();
        }

        /// <summary>
        /// 账号在其他地方登录：提示后退出程序
        /// </summary>
        public void ShowOtherLogin()
        {
            // Blocks the calling thread until the box is closed and the message has been sent.
            Dispatcher.Invoke(() =>
            {
                MessageBox.Show(this, "你的账号已在其他地方登录，程序将退出。", "提示");
                Messenger.Default.Send<object>(null, MessengTokenOfUI.OtherPlaceLogin);
            });
        }

        /// <summary>
        /// 退出 IM 登录
        /// </summary>
        public void ExitApp()
        {
            _viewModel.Logout();
        }
    }
}
