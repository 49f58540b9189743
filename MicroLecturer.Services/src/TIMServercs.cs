/*
 * Wraps an injected IM client so callers can initialize, log in and query groups, conversations
 * and members through one object. TimInit must run first: it initializes the IM manager with an
 * app id and attaches handlers to the client's events. Incoming messages and network status
 * changes are raised again as this class's own events, while the group tips and log handlers do
 * nothing.
 */
using System;
using System.Threading.Tasks;
using Common.IM;
using Common.IM.Model;
using Common.IM.TIMEntity.Group;
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEnum;
using MicroLecturer.IServices;

namespace MicroLecturer.Services
{
    public class TIMServercs : ITIMServercs
    {
        readonly System.Threading.SynchronizationContext _synContext;
        Common.IM.IMClient _timClient;

        public TIMServercs(IMClient iMClient)
        {
            _timClient = iMClient;
        }


        /// <summary>
        /// Each call attaches the four handlers again, so a second call makes every forwarded event
        /// fire twice.
        /// </summary>
        public bool TimInit(uint appId)
        {
            try
            {
                var initialized = IMManager.Init(appId);
                _timClient.NetworkStatusChanged += ImOnNetworkStatusChanged;
                _timClient.GroupTipsEvent += ImOnGroupTipsEvent;
                _timClient.ReceiveMessage += ImOnReceiveMessage;
                _timClient.Log += ImOnLog;
                // The handlers stay attached even when Init reports false.
                return initialized;
            }
            catch (Exception)
            {
                // Any exception from Init or from attaching handlers yields false. Handlers
                // attached before the throw remain attached.
                return false;
            }
        }

        /// <summary>
        /// Sdk对象
        /// </summary>
		public IMClient IMBase => _timClient;

        public async Task<CommResultInfo> TimLoginAsync(string userId, string sign) => await _timClient.Login(userId, sign);

        /// <summary>
        /// 当前用户简介。
        /// </summary>
        public Common.IM.TIMEntity.UserProfile.UserProfile CurrentUser
        {
            // Returns null when no client was injected rather than throwing.
            get { return IMBase?.CurrentUserProfile; }
        }

        /// <summary>
        /// 获取当前用户参与的群
        /// </summary>
        public async Task<GroupDetailInfo[]> TimGetGroupsAsync()
        {
            // Only Item2 of the client's result is returned; the first item is never checked, so a
            // failed call shows up only in what Item2 holds.
            return (await _timClient.GetJoinGroupList()).Item2;
        }

        /// <summary>
        /// 获取消息会话
        /// </summary>
        public async Task<ConvInfo[]> TimGetConvsAsync()
        {
            return (await _timClient.GetConvList()).Item2;
        }

        /// <summary>
        /// 创建会话
        /// </summary>
        public async Task TimCreateConvsAsync()
        {
        }

        /// <summary>
        /// 获取群组成员
        /// </summary>
        public async Task<GroupMemberInfo[]> TimGetGroupMemberAsync(string groupId)
        {
            return (await _timClient.GroupGetMemberInfoList(groupId)).Item2;
        }


        /// <summary>
        /// 消息通知
        /// </summary>
        public event TimGetMsgHandle TimGetMsg;

        private void ImOnReceiveMessage(Message message)
        {
            // Raises nothing when no one has subscribed.
            TimGetMsg?.Invoke(message);
        }

        /// <summary>
        /// 网络状态。
        /// </summary>
        public event TimNetworkStatusChangedHandle TimNetworkStatusChanged;

        private void ImOnNetworkStatusChanged(TIMNetworkStatus status)
        {
            TimNetworkStatusChanged?.Invoke(status);
        }



        /// <summary>
        /// SDK 对元素进行的进度上报回调。
        /// </summary>
        private void ImOnElemUploadProgress(ElemUploadProgressInfo info)
        {
        }

        /// <summary>
        /// 群组系统消息
        /// </summary>
        private void ImOnGroupTipsEvent(GroupTipsElem elem)
        {
        }

        /// <summary>
        /// SDK LOG
        /// </summary>
        private void ImOnLog(TIMLogLevel level, string log)
        {
        }
    }
}
