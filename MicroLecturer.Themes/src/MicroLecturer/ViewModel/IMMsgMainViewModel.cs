/*
 * Connects to IM and keeps the conversation list and the selected conversation's new messages up
 * to date. ConnectAsync runs these steps in order: fetch the config, initialize the SDK, get a
 * signature and log in. It stops at a missing config or a failed login, then sets DataSaveDir and
 * reloads Conversations. Messages from TimGetMsg, subscribed in the constructor, are posted to the
 * captured SynchronizationContext. There each message moves its conversation to the top and either
 * joins ViewItemSource, when that conversation is selected, or raises its unread count.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.IM;
using Common.IM.IService;
using Common.IM.TIMEntity.Message;
using Common.Log;
using Common.Model.Login;
using Common.Mvvm;
using Common.Mvvm.Model;
using GalaSoft.MvvmLight.Messaging;
using MicroLecturer.IServices;
using MicroLecturer.Model;
using MicroLecturer.ViewModel.BaseData;

namespace MicroLecturer.ViewModel
{
    /// <summary>
    /// IM 主界面的视图模型：连接 IM、会话列表、当前会话的新消息
    /// </summary>
    public class IMMsgMainViewModel : VModelBase, IViewCloseCompleted
    {
        private readonly IIMService _imService;
        private readonly ITIMServercs _timServer;
        private readonly LoginInfo _loginInfo;
        /// <summary>
        /// OnTimGetMsg makes every collection and count change through this context, not on the
        /// thread that raised the event.
        /// </summary>
        private readonly SynchronizationContext _syncContext;
        private ConversationItemVo _selectedConv;
        private string _dataSaveDir;

        public IMMsgMainViewModel(IIMService imService, ITIMServercs timServer, LoginInfo loginInfo, SynchronizationContext syncContext)
        {
            _imService = imService;
            _timServer = timServer;
            _loginInfo = loginInfo;
            _syncContext = syncContext;
            _timServer.TimGetMsg += OnTimGetMsg;
        }

        /// <summary>
        /// 会话列表，最新的在前
        /// </summary>
        public ObservableCollection<ConversationItemVo> Conversations { get; } = new ObservableCollection<ConversationItemVo>();

        /// <summary>
        /// 当前会话收到的新消息
        /// </summary>
        public ObservableCollection<Message> ViewItemSource { get; } = new ObservableCollection<Message>();

        /// <summary>
        /// IM 连接
        /// </summary>
        public IMClient IMConection => _timServer.IMBase;

        /// <summary>
        /// 图片、文件等数据的保存目录，以分隔符结尾（聊天面板直接在其后拼接子目录）
        /// </summary>
        public string DataSaveDir { get => _dataSaveDir; private set => Set(ref _dataSaveDir, value); }

        /// <summary>
        /// 当前选中的会话：先清空上个会话的新消息，聊天面板按会话的未读数加载历史后再清零未读数
        /// </summary>
        public ConversationItemVo SelectedConv
        {
            get => _selectedConv;
            set
            {
                // Reselecting the same item returns here, so its messages in ViewItemSource are
                // kept.
                if (value == _selectedConv) return;
                ViewItemSource.Clear();
                Set(ref _selectedConv, value);
                // Zeroed after Set has notified listeners, so handlers of that change still read
                // the old count; a null selection skips this.
                if (value != null) value.UnReadedMessageCount = 0;
            }
        }

        /// <summary>
        /// 连接 IM：取配置、初始化、取签名、登录，然后加载会话列表
        /// </summary>
        public async Task ConnectAsync()
        {
            var config = await _imService.GetConfigInfo();
            if (config == null)
            {
                ShowBubble("获取IM配置失败", 3);
                return;
            }
            // A failed init is only logged; login still runs, and a failed login is what stops the
            // attempt.
            if (!_timServer.TimInit(config.SdkAppId))
            {
                ComLogHelper.Error(GetType(), "IM初始化失败");
            }
            var imId = _loginInfo.GetIMId();
            var sign = await _imService.GetUserSign(imId);
            var result = await _timServer.TimLoginAsync(imId, sign);
            if (!result)
            {
                ShowBubble("IM登录失败：" + result.ErrDesc, 3);
                return;
            }
            DataSaveDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "YNSoft", "WJSmessenger", imId) + Path.DirectorySeparatorChar;
            await LoadConversationsAsync();
        }

        /// <summary>
        /// 退出 IM 登录
        /// </summary>
        public void Logout()
        {
            // The logout runs on a pool thread and is waited for at most 3000 ms; after that it
            // keeps running in the background, and a failure within the wait surfaces as
            // AggregateException.
            Task.Run(() => _timServer.IMBase.Logout()).Wait(3000);
        }

        /// <summary>
        /// 主界面关闭后退出程序
        /// </summary>
        public void CloseCompleted()
        {
            Messenger.Default.Send<object>(null, MessengTokenOfUI.ExitApp);
        }

        private async Task LoadConversationsAsync()
        {
            // A null result counts as no conversations, so the list is just cleared.
            var convs = await _timServer.TimGetConvsAsync() ?? new ConvInfo[0];
            Conversations.Clear();
            // Sorted by ConversationItemVo's own IComparable order; OrderBy is stable, so equal
            // items keep the SDK's order.
            foreach (var item in convs.Select(CreateItem).OrderBy(c => c))
            {
                Conversations.Add(item);
            }
        }

        private static ConversationItemVo CreateItem(ConvInfo conv)
        {
            return new ConversationItemVo(conv)
            {
                Name = conv.ConvName ?? conv.Id,
                Type = conv.Type,
                ClientTime = conv.ActiveTime,
                LastMessage = conv.LastMsg,
                UnReadedMessageCount = conv.UnreadNum,
            };
        }

        private void OnTimGetMsg(Message message)
        {
            _syncContext.Post(_ =>
            {
                // Matched on id and type together, so two conversations that share an id but
                // differ in type stay separate.
                var item = Conversations.FirstOrDefault(c => c.ID == message.ConvId && c.Type == message.ConvType);
                if (item == null)
                {
                    // An unknown conversation gets an item built only from the message's id and
                    // type, placed first.
                    item = CreateItem(new ConvInfo { Id = message.ConvId, Type = message.ConvType });
                    Conversations.Insert(0, item);
                }
                else
                {
                    // 移到最前而不移除，列表的选中项（当前会话）保持不变
                    Conversations.Move(Conversations.IndexOf(item), 0);
                }
                item.LastMessage = message;
                // The item and its JsonItem both get the message, which keeps the stored
                // conversation in step with the list.
                item.JsonItem.LastMsg = message;
                if (item == SelectedConv)
                {
                    ViewItemSource.Add(message);
                }
                else
                {
                    item.UnReadedMessageCount++;
                }
            }, null);
        }
    }
}
