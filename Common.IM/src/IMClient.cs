/*
 * Wraps the native instant-messaging library behind an async client for login and logout, friends,
 * groups, conversations, messages, user profiles and file downloads. Each request goes through
 * CommRunMulti: it registers a pending entry under a string key, passes that key to the native
 * call as user data, and awaits the shared native completion callback, which finds the entry by
 * key and resumes the awaiting task. Push notifications such as new messages, revokes,
 * conversation changes, group tips, kick-offs, network status and logs arrive through listeners
 * registered once by the first Login and are re-raised as .NET events. Upload progress for a sent
 * message is routed back to its caller through a key written into the message's CustomStr.
 */
using Common.CommonLibrary.Extensions;
using Common.CommonLibrary.Utils;
using Common.IM.Extensions;
using Common.IM.Enums;
using Common.IM.Model;
using Common.IM.TIMEntity;
using Common.IM.TIMEntity.Friend;
using Common.IM.TIMEntity.Group;
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEntity.Message.Elem;
using Common.IM.TIMEnum;
using Common.IM.TIMEntity.UserProfile;
using Common.IM.Util;
using static NativeTIm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Common.Log;

namespace Common.IM
{
    /// <summary>
    /// Holds one login session at a time; _userId and _sign persist after Login so that the private
    /// Login overload can retry with the same credentials.
    /// </summary>
    public class IMClient
    {
        private string _userId ;
        private string _sign ;
        private TIMNetworkStatus? _curNetworkStatus;
        /// <summary>
        /// Set by the first public Login so the native listeners are registered only once per
        /// instance, even across logout and later logins.
        /// </summary>
        private bool _isRegisterCallback;
        /// <summary>
        /// Volatile because it is written from native callback threads (kick-off) as well as from
        /// awaited request continuations, and read through IsLogin.
        /// </summary>
        private volatile bool _isLogin ;
        private UserProfile currentUserProfile ;
        /// <summary>
        /// Pending requests keyed by the string handed to native calls as user data;
        /// ReceiveCommCallback looks entries up here to complete the matching task.
        /// </summary>
        private readonly Callback<CallbackInfo> _messageCallback = new Callback<CallbackInfo>();
        /// <summary>
        /// Upload progress handlers for messages in flight, keyed by the value SendMessage writes
        /// into the message's CustomStr.
        /// </summary>
        private readonly Callback<UploadCallbackInfo> _uploadCallback = new Callback<UploadCallbackInfo>();
        /// <summary>
        /// The delegates are kept in static fields so they stay reachable while native code holds
        /// function pointers to them; otherwise the garbage collector could reclaim a delegate that
        /// native code later calls.
        /// </summary>
        private static TIMRecvNewMsgCallbackDelegate _receiveNewMsgCallbackDelegate;
        private static TIMNetworkStatusListenerCallbackDelegate _networkStatusListenerCallbackDelegate;
        private static TIMMsgRevokeCallbackDelegate _msgRevokeCallbackDelegate;
        private static TIMMsgElemUploadProgressCallbackDelegate _msgElemUploadProgressCallbackDelegate;
        private static TIMConvEventCallbackDelegate _convEventCallbackDelegate;
        private static TIMKickedOfflineCallbackDelegate _kickedOfflineCallbackDelegate;
        private static TIMGroupTipsEventCallbackDelegate _groupTipsEventCallbackDelegate;
        private static TIMLogCallbackDelegate _logCallbackDelegate;
        private static TIMCommCallbackDelegate _commCallbackDelegate;

        public string GetUserId()
        {
            return _userId;
        }

        public UserProfile CurrentUserProfile => currentUserProfile;

        public bool IsLogin => _isLogin;

        /// <summary>
        /// Passes the JSON config string to the native layer and completes when its completion
        /// callback fires.
        /// </summary>
        public async Task<CommResultInfo> SetUserConfig(string config)
        {
            return await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMSetConfig(config, commCallback, key);
            });
        }

        //登录
        //https://cloud.tencent.com/document/product/269/33453#login
        public async Task<CommResultInfo> Login(string userId, string sign)
        {
            // Whitespace-only ids are rejected as well as null and empty ones, before any state is
            // touched.
            if (string.IsNullOrWhiteSpace(userId))
            {
                throw new ArgumentNullException("userId不能为空");
            }

            // Listener registration must happen before the first native login, so pushes that
            // arrive during or right after login have handlers.
            if (!_isRegisterCallback)
            {
                _isRegisterCallback = true;
                RegisterListenerCallback();
            }

            // Credentials are stored before the native call because the private overload reads
            // them, including on its retry path.
            _userId = userId;
            _sign = sign;

            return await Login();
        }

        /// <summary>
        /// Performs the native login with the stored credentials, marks the session logged in on
        /// success and refreshes the cached profile; a kicked-off error triggers another attempt.
        /// </summary>
        private async Task<CommResultInfo> Login()
        {
            var resultInfo = await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMLogin(_userId, _sign, commCallback, key);
            });

            // CommResultInfo is tested through its boolean conversion here, so a native error code
            // leaves _isLogin unchanged.
            if (resultInfo)
            {
                _isLogin = true;

                // A profile fetch failure is swallowed so the login result is still returned as
                // successful; currentUserProfile then keeps its previous value.
                try
                {
                    // The profile is loaded only when none is cached for this user. Logout clears it,
                    // and a different user logging in (also after a kick-off) gets a fresh profile.
                    if (currentUserProfile?.Identifier != _userId)
                    {
                        (CommResultInfo comm, var newUserProfile) = await GetUserProfile(_userId);
                        currentUserProfile = newUserProfile;
                    }
                }
                catch (Exception e)
                {

                }

                return resultInfo;
            }

            // When the error says another place took over the session, the same credentials are
            // sent again and that attempt's result is returned.
            if (resultInfo.ErrCode == TIMErrCode.ERR_LOGIN_KICKED_OFF_BY_OTHER)
            {
                return await Login();
            }

            return resultInfo;
        }

        //logout表示登出当前用户，登出后，不再接收消息，且不允许进行收发消息等操作。
        //https://cloud.tencent.com/document/product/269/33453#logout
        public async Task<CommResultInfo> Logout()
        {
            // Calling Logout while not logged in returns a success result without calling into the
            // native layer.
            if (!_isLogin)
            {
                return CreateSuccessResultInfo();
            }

            var commResultInfo = await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMLogout(commCallback, key);
            });

            // Local state is cleared only when the native logout succeeds; on failure the session
            // is still treated as logged in.
            if (commResultInfo)
            {
                currentUserProfile = null;
                _isLogin = false;
            }
            return commResultInfo;
        }

        //好友

        //拉取当前用户的好友资料列表
        //https://doc.qcloud-im.com/api/v3/friendship__get_friend_profile_list.html#.E8.8E.B7.E5.8F.96.E5.BD.93.E5.89.8D.E7.99.BB.E5.BD.95.E7.94.A8.E6.88.B7.E7.9A.84.E5.A5.BD.E5.8F.8B.E8.B5.84.E6.96.99.E5.88.97.E8.A1.A8
        public async Task<(CommResultInfo, FriendProfile[])> GetFriendList()
        {
            CommResultInfo commResultInfo = await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMFriendshipGetFriendProfileList(commCallback, key);
            });

            // The JSON payload is null when the request failed, so the array is null too; callers
            // should check the result before using it.
            return (commResultInfo, commResultInfo.JsonParam?.JsonDeserializeObject<FriendProfile[]>());
        }

        //群

        //拉取当前用户加入的群列表
        //https://cloud.tencent.com/document/product/269/1616#3.-types.member:timgroupdetailinfo
        public async Task<(CommResultInfo, GroupDetailInfo[])> GetJoinGroupList()
        {
            var commResultInfo = await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMGroupGetJoinedGroupList(commCallback, key);
            });

            //群组详情信息
            return (commResultInfo, commResultInfo.JsonParam?.JsonDeserializeObject<GroupDetailInfo[]>());
        }

        //查询指定群组详细维度信息
        //查询 群组详细维度信息 ，群信息中自定义信息需要先通过回包参数 GroupInfo.custom_info的uint64_tag字段判断是否指定的类型在查找，如果查找不到则是默认值。
        //https://cloud.tencent.com/document/product/269/1616#.E8.8E.B7.E5.8F.96.E7.BE.A4.E7.BB.84.E4.BF.A1.E6.81.AF.EF.BC.88.E7.BE.A4.E5.86.85.E6.89.80.E6.9C.89.E4.BA.BA.E9.83.BD.E8.83.BD.E8.8E.B7.E5.8F.96.EF.BC.89
        public async Task<(CommResultInfo, GetGroupInfoResult)> GetGroupInfo(string groupId)
        {
            // Wraps the single id in an array and reuses the list query; FirstOrDefault gives null
            // when the server returns no entry or the request failed.
            var (resultInfo, groups) = await GetGroupInfoList(new[] { groupId });
            return (resultInfo, groups?.FirstOrDefault());
        }

        public async Task<(CommResultInfo, GetGroupInfoResult[])> GetGroupInfoList(string[] groupIds)
        {
            // The ids are sent as a JSON array string, for example ["g1","g2"].
            string idJson = groupIds.JsonSerializeObject();
            var commResultInfo = await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMGroupGetGroupInfoList(idJson, commCallback, key);
            });

            return (commResultInfo, commResultInfo.JsonParam?.JsonDeserializeObject<GetGroupInfoResult[]>());
        }

        //申请加群
        //https://cloud.tencent.com/document/product/269/1615#.E7.94.B3.E8.AF.B7.E5.85.A5.E7.BE.A4.EF.BC.88.E5.85.AC.E5.BC.80.E3.80.81.E5.8A.9E.E5.85.AC.E5.AE.A4.E5.92.8CPublic.E7.BE.A4.EF.BC.89
        public Task<CommResultInfo> GroupJoin(string groupId)
        {
            return CommRun((commCallback, key) =>
            {
                // The second argument is always an empty string here.
                return NativeTIm.TIMGroupJoin(groupId, "", commCallback, key);
            });
        }

        //退出/解散群组。
        //https://cloud.tencent.com/document/product/269/1615#.E9.80.80.E5.87.BA.E7.BE.A4.E7.BB.84.2F..E8.A7.A3.E6.95.A3.E7.BE.A4.E7.BB.84.E3.80.82
        public Task<CommResultInfo> GroupQuit(string groupId)
        {
            return CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMGroupQuit(groupId, commCallback, key);
            });
        }

        //拉取群成员资料
        public async Task<(CommResultInfo, GroupMemberInfo[])> GroupGetMemberInfoList(string groupId)
        {
            List<GroupMemberInfo> membersInfos = new List<GroupMemberInfo>(100);
            // A sequence of zero requests the first page; the server returns the sequence for the
            // following page.
            long nextSeq = 0;
            while(true)
            {
                (CommResultInfo commResultInfo, GroupGetMemberInfoListResult memberInfoListResult) =
                    await GroupGetMemberInfoList(groupId, nextSeq);
                // Any failed page aborts the whole fetch and discards members already collected,
                // returning null for the array.
                if (!commResultInfo)
                {
                    return (commResultInfo, null);
                }

                membersInfos.AddRange(memberInfoListResult.GroupMemberInfos);
                // NextSeq zero marks the last page. For example, if the first call returns NextSeq
                // 100, the loop asks again with 100, and stops when a page comes back with 0.
                if (memberInfoListResult.NextSeq == 0)
                {
                    return (commResultInfo, membersInfos.ToArray());
                }
                else
                {
                    nextSeq = memberInfoListResult.NextSeq;
                }
            }
        }

        //拉取群成员资料
        //https://cloud.tencent.com/document/product/269/1614#.E6.8B.89.E5.8F.96.E7.BE.A4.E6.88.90.E5.91.98.E8.B5.84.E6.96.99
        private async Task<(CommResultInfo, GroupGetMemberInfoListResult)> GroupGetMemberInfoList(string groupId, long nextSeq)
        {
            // Requests all member roles with mute-until and join time in the info flags; the empty
            // Customs and Identifiers arrays leave the member list unfiltered by identifier.
            GroupGetMemberInfoListParam param = new GroupGetMemberInfoListParam()
            {
                NextSeq = nextSeq,
                GroupId = groupId,
                Option = new GroupMemberGetInfoOption()
                {
                    InfoFlag = TIMGroupMemberInfoFlag.None | TIMGroupMemberInfoFlag.ShutupUntill | TIMGroupMemberInfoFlag.JoinTime,
                    RoleFlag = TIMGroupMemberRoleFlag.All,
                    Customs = new string[0]
                },
                Identifiers = new string[0]
            };

            string paramJson = param.JsonSerializeObject();
            var commResultInfo = await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMGroupGetMemberInfoList(paramJson, commCallback, key);
            });

            return (commResultInfo, commResultInfo.JsonParam?.JsonDeserializeObject<GroupGetMemberInfoListResult>());
        }

        //修改群自定义字段
        public async Task<CommResultInfo> GroupModifyGroupCustomString(string groupId, string key, string value)
        {
            // Single key-value convenience overload that forwards to the dictionary version.
            Dictionary<string, string> dict = new Dictionary<string, string>()
            {
                {key, value },
            };
            return await GroupModifyGroupCustomString(groupId, dict);
        }

        public async Task<CommResultInfo> GroupModifyGroupCustomString(string groupId, Dictionary<string, string> dict)
        {
            // Each dictionary entry becomes one custom string item, and the whole array is
            // assigned to CustomInfos in one modify request.
            GroupInfoCustomString[] infoCustomStrings = dict.Select(val => new GroupInfoCustomString()
            {
                Key = val.Key,
                Value = val.Value
            }).ToArray();

            // The lambda names the property to set; SetGroupModifyInfoParam uses it to assign the
            // array and to raise the matching modify flag.
            return await GroupModifyGroupInfo<GroupInfoCustomString[]>(groupId, param => param.CustomInfos, infoCustomStrings);
        }

        public async Task<CommResultInfo> GroupModifyGroupInfo<T>(string groupId,
            System.Linq.Expressions.Expression<Func<GroupModifyInfoParam, T>> expression,
            T t)
        {
            // Starts from a fresh parameter holding only the group id, so only the one property
            // picked by the expression is sent as modified.
            var param = new GroupModifyInfoParam()
            {
                GroupId = groupId,
            };
            return await GroupModifyGroupInfo(param, expression, t);
        }

        public async Task<CommResultInfo> GroupModifyGroupInfo<T>(GroupModifyInfoParam param,
            System.Linq.Expressions.Expression<Func<GroupModifyInfoParam, T>> expression,
            T t)
        {
            // A property without a modify-flag attribute yields a parameter error result without
            // calling native code, even though the value has already been assigned.
            if (!SetGroupModifyInfoParam(param, expression, t))
            {
                return new CommResultInfo() {Result = TIMResult.ErrParam};
            }

            return await GroupModifyGroupInfo(param);
        }
        
        /// <summary>
        /// Assigns t to the property named by the member expression via reflection and ORs that
        /// property's flag into ModifyFlay. Calling it several times on the same param accumulates
        /// flags, so one GroupModifyGroupInfo call can change several fields.
        /// </summary>
        public bool SetGroupModifyInfoParam<T>(GroupModifyInfoParam param,
            System.Linq.Expressions.Expression<Func<GroupModifyInfoParam, T>> expression,
            T t)
        {
            // The expression must be a plain property access such as param => param.CustomInfos;
            // its member name, here "CustomInfos", selects the property to set.
            System.Linq.Expressions.MemberExpression exp = expression.Body as System.Linq.Expressions.MemberExpression;
            string propertyName = exp.Member.Name;
            typeof(GroupModifyInfoParam).GetProperties()
                .First(l => l.Name == propertyName)
                .SetValue(param, t);

            // The flag comes from the GroupModifyInfoFlagAttribute on the chosen property; only
            // the first such attribute is used.
            if (!(exp.Member.GetCustomAttributes(typeof(GroupModifyInfoFlagAttribute), false).FirstOrDefault() is
                GroupModifyInfoFlagAttribute modifyInfoFlagAttribute))
            {
                return false;
            }
            param.ModifyFlay |= modifyInfoFlagAttribute.Flag;
            return true;
        }

        //修改群基础资料
        public Task<CommResultInfo> GroupModifyGroupInfo(GroupModifyInfoParam param)
        {
            // Serializes the whole parameter, including the accumulated ModifyFlay, at the moment
            // the native call is made.
            return CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMGroupModifyGroupInfo(param.JsonSerializeObject(), commCallback, key);
            });
        }

        //会话

        //获取会话列表
        //https://cloud.tencent.com/document/product/269/33453#conversations
        public async Task<(CommResultInfo, ConvInfo[])> GetConvList()
        {
            var commResultInfo = await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMConvGetConvList(commCallback, key);
            });

            return (commResultInfo, commResultInfo.JsonParam?.JsonDeserializeObject<ConvInfo[]>());
        }

        //创建会话
        public async Task<(CommResultInfo, ConvInfo)> CreateConv(string conv_id, TIMConvType ctype)
        {
            var commResultInfo = await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMConvCreate(conv_id, ctype, commCallback, key);
            });

            return (commResultInfo, commResultInfo.JsonParam?.JsonDeserializeObject<ConvInfo>());
        }

        //删除会话
        public async Task<CommResultInfo> DeleteConv(string conv_id, TIMConvType ctype)
        {
            return await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMConvDelete(conv_id, ctype, commCallback, key);
            });
        }

        /// <summary>
        /// Stores every handler in its static field before handing it to native code, so each
        /// delegate passed is one that stays referenced. The common completion delegate is not
        /// registered here; CommRunMulti passes it with each request.
        /// </summary>
        private void RegisterListenerCallback()
        {
            _receiveNewMsgCallbackDelegate = ReceiveNewMsg;
            _networkStatusListenerCallbackDelegate = ReceiveNetworkStatusChanged;
            _msgElemUploadProgressCallbackDelegate = ReceiveElemUploadProgress;
            _msgRevokeCallbackDelegate = ReceiveMsgRevoke;
            _convEventCallbackDelegate = ReceiveConvEvent;
            _kickedOfflineCallbackDelegate = ReceiveKickedOffline;
            _groupTipsEventCallbackDelegate = ReceiveGroupTipsEvent;
            _logCallbackDelegate = ReceiveLog;
            _commCallbackDelegate = ReceiveCommCallback;
            // All listeners are registered with a zero user-data pointer, since these pushes are
            // not tied to a pending request.
            NativeTIm.TIMAddRecvNewMsgCallback(_receiveNewMsgCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetNetworkStatusListenerCallback(_networkStatusListenerCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetMsgRevokeCallback(_msgRevokeCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetMsgElemUploadProgressCallback(_msgElemUploadProgressCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetConvEventCallback(_convEventCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetKickedOfflineCallback(_kickedOfflineCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetGroupTipsEventCallback(_groupTipsEventCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetLogCallback(_logCallbackDelegate, IntPtr.Zero);
        }

        /// <summary>
        /// Single-response form of CommRunMulti: the first callback completes the request.
        /// </summary>
        public Task<CommResultInfo> CommRun(Func<TIMCommCallbackDelegate, IntPtr, int> func)
        {
            return CommRunMulti(func, str => true);
        }

        /// <summary>
        /// Runs one native request and waits for its completion callback. The callback can fire
        /// more than once, as download progress does; receiveJson decides when the request is
        /// finished, while any error code finishes it at once. Returns the native start error, the
        /// server error, or success with the callback's JSON payload.
        /// </summary>
        public async Task<CommResultInfo> CommRunMulti(Func<TIMCommCallbackDelegate, IntPtr, int> func, Func<string, bool> receiveJson)
        {
            // Registers a pending entry and gets its key; the entry is removed after the request
            // completes in both paths below.
            _messageCallback.Add(out string key, out CallbackInfo callbackInfo);

            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            // Invoked by ReceiveCommCallback after it has copied the code, description and JSON
            // into callbackInfo. TrySetResult makes repeated or late callbacks harmless once the
            // task is done.
            callbackInfo.Callback = () =>
            {
                if (!callbackInfo.Code.IsCodeSuccess(out var timErrCode))
                {
                    tcs.TrySetResult(null);
                    return;
                }

                // Calls that keep reporting progress return false here until the final report
                // arrives.
                if (receiveJson(callbackInfo.JsonParam))
                {
                    tcs.TrySetResult(null);
                }
            };
            // The key is copied into unmanaged ANSI memory so native code can hand the same
            // pointer back; it is freed only after the task completes, so the pointer stays valid
            // for every callback.
            var userData = Marshal.StringToHGlobalAnsi(key);
            // A non-success return means the native layer rejected the request immediately; no
            // completion callback is then waited for.
            if (!func(_commCallbackDelegate, userData).IsResultSuccess(out var timResult))
            {
                tcs.TrySetResult(null);
                await tcs.Task;
                _messageCallback.Remove(key);
                Marshal.FreeHGlobal(userData);
                return new CommResultInfo()
                {
                    Result = timResult
                };
            }
            // The entry stays registered until this point, so every callback for this key still
            // finds it.
            await tcs.Task;
            _messageCallback.Remove(key);
            Marshal.FreeHGlobal(userData);
            // When the callback reports an error code, the result carries Result Success with that
            // ErrCode and the description: the call was issued, but the operation failed.
            if (callbackInfo.Code.IsCodeSuccess(out var errCode))
            {
                return CreateSuccessResultInfo(callbackInfo.JsonParam);
            }
            return new CommResultInfo()
            {
                Result = TIMResult.Success,
                ErrCode = errCode,
                ErrDesc = callbackInfo.Desc
            };
        }

        /// <summary>
        /// Shared completion handler for all requests; the user-data pointer carries the key
        /// written by CommRunMulti.
        /// </summary>
        private void ReceiveCommCallback(uint code, string desc, IntPtr jsonParams, IntPtr userData)
        {
            var key = Marshal.PtrToStringAnsi(userData);
            // Callbacks whose key is no longer registered, such as ones arriving after removal,
            // are dropped.
            if (!_messageCallback.TryGet(key, out var callbackInfo))
            {
                return;
            }
            callbackInfo.Code = code;
            callbackInfo.Desc = desc;
            // The native JSON buffer is copied into a managed string before the continuation runs.
            callbackInfo.JsonParam = jsonParams.MarshalNativeToManaged();
            callbackInfo.Callback();
        }

        public event Action<TIMLogLevel, string> Log;

        private void ReceiveLog(TIMLogLevel timloglevel, string log, IntPtr user_data)
        {
            Log?.Invoke(timloglevel, log);
        }

        public event Action<GroupTipsElem> GroupTipsEvent;

        /// <summary>
        /// Skips the JSON work entirely when nobody subscribes; otherwise the payload is parsed as
        /// a single GroupTipsElem and raised once.
        /// </summary>
        private void ReceiveGroupTipsEvent(IntPtr json_group_tip_array, IntPtr user_data)
        {
            if (GroupTipsEvent == null)
            {
                return;
            }
            var managed = json_group_tip_array.MarshalNativeToManaged();
            if (string.IsNullOrEmpty(managed))
            {
                return;
            }

            GroupTipsElem groupTipsElem = managed.JsonDeserializeObject<GroupTipsElem>();
            GroupTipsEvent?.Invoke(groupTipsElem);
        }

        public event Action OtherPlaceLogin;
        private void ReceiveKickedOffline(IntPtr user_data)
        {
            // Only the login flag is cleared; the cached profile and credentials stay in place.
            _isLogin = false;
            OtherPlaceLogin?.Invoke();
        }

        public event Action<TIMConvEvent, ConvInfo> ConvEvent;
        /// <summary>
        /// Parses the pushed conversation array and raises ConvEvent once per conversation, all
        /// with the same event kind.
        /// </summary>
        private void ReceiveConvEvent(TIMConvEvent timconvevent, IntPtr json_conv_array, IntPtr user_data)
        {
            if (ConvEvent == null)
            {
                return;
            }
            var managed = json_conv_array.MarshalNativeToManaged();
            if (string.IsNullOrEmpty(managed))
            {
                return;
            }
            
            var list = managed.JsonDeserializeObject<List<ConvInfo>>();
            list?.ForEach(convEvent => { ConvEvent?.Invoke(timconvevent, convEvent); });
        }

        /// <summary>
        /// Matches progress to its sender by reading CustomStr from the pushed message JSON;
        /// messages without it, or whose key is no longer registered, are ignored.
        /// </summary>
        private void ReceiveElemUploadProgress(IntPtr json_msg, uint index, uint cur_size, uint total_size, IntPtr user_data)
        {
            var managed = json_msg.MarshalNativeToManaged();
            if (string.IsNullOrEmpty(managed))
            {
                return;
            }
            var messageInfo = managed.JsonDeserializeObject<TIMEntity.Message.Message>();
            if (messageInfo == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(messageInfo.CustomStr))
            {
                return;
            }
            if (!_uploadCallback.TryGet(messageInfo.CustomStr, out UploadCallbackInfo callbackInfo))
            {
                return;
            }

            // Passes the element index and byte counts as reported by the native layer, together
            // with the parsed message.
            callbackInfo.UploadProcess?.Invoke(new ElemUploadProgressInfo(messageInfo, index, cur_size, total_size));
        }

        public event Action<MsgLocator> MessageRevoke;
        private void ReceiveMsgRevoke(IntPtr json_msg_locator_array, IntPtr user_data)
        {
            if (MessageRevoke == null)
            {
                return;
            }

            // Each revoked message locator in the pushed array is raised as its own MessageRevoke
            // event.
            var managed = json_msg_locator_array.MarshalNativeToManaged().JsonDeserializeObject<List<TIMEntity.Message.MsgLocator>>();
            managed?.ForEach(msgLocator =>
            {
                MessageRevoke?.Invoke(msgLocator);
            });
        }

        public event Action<TIMNetworkStatus> NetworkStatusChanged;
        private void ReceiveNetworkStatusChanged(TIMNetworkStatus status, int code, string desc, IntPtr user_data)
        {
            // Records the latest status before notifying subscribers.
            _curNetworkStatus = status;
            NetworkStatusChanged?.Invoke(status);
        }

        public event Action<TIMEntity.Message.Message> ReceiveMessage;
        /// <summary>
        /// Parses the pushed message array and raises ReceiveMessage once per message, in array
        /// order.
        /// </summary>
        private void ReceiveNewMsg(IntPtr json_msg_array, IntPtr user_data)
        {
            if (ReceiveMessage == null)
            {
                return;
            }

            // Parse or handler exceptions are logged and not rethrown, so they never propagate
            // back into the native callback.
            try
            {
                var managed = json_msg_array.MarshalNativeToManaged();
                if (string.IsNullOrEmpty(managed))
                {
                    return;
                }

                var list = managed.JsonDeserializeObject<List<TIMEntity.Message.Message>>();
                list?.ForEach(msg => { ReceiveMessage?.Invoke(msg); });
            }
            catch (Exception e)
            {
                ComLogHelper.Error(e);
            }
        }

        /// <summary>
        /// Sends a message and, when uploadProcess is given, routes element upload progress to it
        /// until the send completes.
        /// </summary>
        public async Task<CommResultInfo> SendMessage(TIMEntity.Message.Message message, Action<ElemUploadProgressInfo> uploadProcess = null)
        {
            // A zero Rand is replaced with a timestamp from the local clock; a non-zero value set
            // by the caller is kept.
            if (message.Rand == 0)
            {
                message.Rand = DateTimeUtil.DateTimeToLongTimeStamp(DateTime.Now);
            }
            if (uploadProcess != null)
            {
                _uploadCallback.Add(out string uploadkey, out UploadCallbackInfo uploadCallbackInfo);
                uploadCallbackInfo.UploadProcess = uploadProcess;
                // The upload key overwrites any CustomStr set by the caller, since
                // ReceiveElemUploadProgress looks the handler up by this field.
                message.CustomStr = uploadkey;
                // Serialized only after CustomStr is set, so the key travels in the message JSON
                // and comes back in progress pushes.
                byte[] messageData = message.JsonSerializeObject().ToUTF8Bytes();
                var commResultInfo = await CommRun((commCallback, key) =>
                {
                    return NativeTIm.TIMMsgSendNewMsg(message.ConvId, message.ConvType, messageData, commCallback, key);
                });
                // The progress handler is removed once the send finishes, whether it succeeded or
                // failed.
                _uploadCallback.Remove(uploadkey);
                return commResultInfo;
            }
            byte[] messageData2 = message.JsonSerializeObject().ToUTF8Bytes();
            return await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMMsgSendNewMsg(message.ConvId, message.ConvType, messageData2, commCallback, key);
            });
        }

        //消息已读上报
        //https://cloud.tencent.com/document/product/269/33453#readreporting
        public  Task<CommResultInfo> MessageReportReaded(string convId, TIMConvType convType, TIMEntity.Message.Message message)
        {
            // The message is serialized to JSON and passed with the conversation id and type.
            string jsonMsgParam = message.JsonSerializeObject();
            return CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMMsgReportReaded(convId, convType, jsonMsgParam, commCallback, key);
            });
        }

        //获取消息列表（支持分页）
        //https://cloud.tencent.com/document/product/269/33453#messagelist
        public async Task<(CommResultInfo, TIMEntity.Message.Message[])> GetMessageList(string convId, TIMConvType convType, MsgGetMsgListParam param)
        {
            // Paging options are sent as UTF-8 bytes of their JSON; the returned JSON is parsed as
            // a message array, null when the request failed.
            byte[] paramData = param.JsonSerializeObject().ToUTF8Bytes();
            var commResultInfo = await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMMsgGetMsgList(convId, convType, paramData, commCallback, key);
            });

            return (commResultInfo, commResultInfo.JsonParam?.JsonDeserializeObject<TIMEntity.Message.Message[]>());
        }

        //获取用户资料
        //https://cloud.tencent.com/document/product/269/1500#.8E.B7.E5.8F.96.E7.94.A8.E6.88.B7.E8.B5.84.E6.96.99.EF.BC.88.E5.8F.AA.E8.83.BD.E6.8B.89.E5.8F.96.E4.BB.A5.E4.B8.8B.E8.B5.84.E6.96.99.E5.AD.97.E6.AE.B5.EF.BC.9A.E6.98.B5.E7.A7.B0.E3.80.81.E5.A4.B4.E5.83.8F.E3.80.81.E6.80.A7.E5.88.AB.E3.80.81.E4.B8.AA.E6.80.A7.E7.AD.BE.E5.90.8D.E3.80.81.E8.87.AA.E5.AE.9A.E4.B9.89.E5.AD.97.E6.AE.B5EF.EF.BC.89
        public async Task<(CommResultInfo, UserProfile)> GetUserProfile(string identifier)
        {
            (CommResultInfo commResultInfo, var userProfiles) = await GetUserProfile(new[] {identifier});

            return (commResultInfo, userProfiles?.FirstOrDefault());
        }

        public async Task<(CommResultInfo, UserProfile[])> GetUserProfile(string[] identifierArr)
        {
            // ForceUpdate is always true, so every call asks for fresh profiles rather than cached
            // ones.
            var param = new FriendShipGetProfileListParam {ForceUpdate = true, Identifiers = identifierArr};
            var commResultInfo = await CommRun((commCallback, key) =>
            {
                return NativeTIm.TIMProfileGetUserProfileList(param.JsonSerializeObject().ToUTF8Bytes(), commCallback, key);
            });
            return (commResultInfo, commResultInfo.JsonParam?.JsonDeserializeObject<UserProfile[]>());
        }

        //下载
        //url下载
        public Task<CommResultInfo> DownloadUrl(string url, string savePath, Action<ElemDownloadProgressInfo> downloadProgress)
        {
            // Downloads by plain URL; the progress callback receives each report until completion.
            var downloadUrlParam = new DownloadUrlParam() { Url = url };
            return DownloadElemToPath(downloadUrlParam, savePath, downloadProgress); 
        }

        //http://cloud.tencent.com/document/product/269/2359#.E4.B8.8B.E8.BD.BD.E8.A7.86.E9.A2.91.E7.BC.A9.E7.95.A5.E5.9B.BE
        public Task<CommResultInfo> DownloadVideoImage(VideoElem elem, string savePath, Action<ElemDownloadProgressInfo> downloadProgress)
        {
            // Each element download builds its parameter from the element's flag, the download
            // type, the element id, the business id and the URL.
            var downloadElemParam = new DownloadElemParam(elem.ImageDownloadFlag, TIMDownloadType.VideoThumb, elem.ImageId, elem.BusinessId, elem.ImageUrl);
            return DownloadElemToPath(downloadElemParam, savePath, downloadProgress);
        }

        //http://cloud.tencent.com/document/product/269/2359#.E4.B8.8B.E8.BD.BD.E8.A7.86.E9.A2.91
        public Task<CommResultInfo> DownloadVideo(VideoElem elem, string savePath, Action<ElemDownloadProgressInfo> downloadProgress)
        {
            var downloadElemParam = new DownloadElemParam(elem.VideoDownloadFlag, TIMDownloadType.Video, elem.VideoId, elem.BusinessId, elem.VideoUrl);
            return DownloadElemToPath(downloadElemParam, savePath, downloadProgress);
        }

        //http://cloud.tencent.com/document/product/269/2359#.E4.B8.8B.E8.BD.BD.E8.AF.AD.E9.9F.B3
        public Task<CommResultInfo> DownloadSound(SoundElem elem, string savePath, Action<ElemDownloadProgressInfo> downloadProgress)
        {
            var downloadElemParam = new DownloadElemParam(elem.DownloadFlag, TIMDownloadType.Sound, elem.FileId, elem.BusinessId, elem.Url);
            return DownloadElemToPath(downloadElemParam, savePath, downloadProgress);
        }

        //http://cloud.tencent.com/document/product/269/2359#.E4.B8.8B.E8.BD.BD.E5.9B.BE.E7.89.87
        public Task<CommResultInfo> DownloadImage(ImageElem elem, DownloadImageType downloadType, string savePath, Action<ElemDownloadProgressInfo> downloadProgress)
        {
            (string downloadImageId, string downloadUrl) = downloadType switch
            {
                DownloadImageType.Thumb => (elem.ThumbId, elem.ThumbUrl),
                DownloadImageType.Large => (elem.LargeId, elem.LargeUrl),
                _ => (elem.OrigId, elem.OrigUrl)
            };

            // Thumb and Large pick their URL, and any other value falls back to the original URL;
            // the download itself goes through the URL parameter only.
            var downloadUrlParam = new DownloadUrlParam() { Url = downloadUrl};
            return DownloadElemToPath(downloadUrlParam, savePath, downloadProgress);
        }

        //http://cloud.tencent.com/document/product/269/2359#.E4.B8.8B.E8.BD.BD.E6.96.87.E4.BB.B6
        public Task<CommResultInfo> DownloadFile(FileElem elem, string savePath, Action<ElemDownloadProgressInfo> downloadProgress)
        {
            var downloadElemParam = new DownloadElemParam(elem.DownloadFlag, TIMDownloadType.File, elem.FileId, elem.BusinessId, elem.Url);
            return DownloadElemToPath(downloadElemParam, savePath, downloadProgress);
        }

        /// <summary>
        /// Starts a native download of the serialized parameter into savePath and keeps the request
        /// open across repeated progress callbacks, reporting each one.
        /// </summary>
        public Task<CommResultInfo> DownloadElemToPath<T>(T downloadElemParam,
            string savePath,
            Action<ElemDownloadProgressInfo> downloadProgress)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(savePath);
            string tmpSavePath = Encoding.Default.GetString(buffer);
            byte[] encoding = Encoding.Default.GetBytes(tmpSavePath);
            string saveFilePath = Encoding.UTF8.GetString(encoding);

            // Uses CommRunMulti because the native layer reports progress through the same
            // completion callback several times for one request.
            return CommRunMulti((commCallback, key) =>
            {
                return NativeTIm.TIMMsgDownloadElemToPath(downloadElemParam.JsonSerializeObject(), savePath,
                    commCallback, key);
            }, jsonParams =>
            {
                // A callback whose JSON does not parse into a result is treated as not yet
                // finished.
                var msgDownloadElemResult =
                    jsonParams.JsonDeserializeObject<MsgDownloadElemResult>();
                if (msgDownloadElemResult == null)
                {
                    return false;
                }

                var info = new ElemDownloadProgressInfo(msgDownloadElemResult.CurrentSize,
                    msgDownloadElemResult.TotalSize);
                downloadProgress?.Invoke(info);
                // The request completes only when the reported percentage reaches 100; any lower
                // reading keeps waiting for the next callback, unless an error code arrives first.
                return info.GetPercent() >= 100;
            });
        }

        /// <summary>
        /// Builds the success result with ERR_SUCC and the optional JSON payload that typed callers
        /// deserialize.
        /// </summary>
        private CommResultInfo CreateSuccessResultInfo(string jsonParams = null)
        {
            return new CommResultInfo()
            {
                Result = TIMResult.Success,
                ErrCode = TIMErrCode.ERR_SUCC,
                JsonParam = jsonParams
            };
        }
    }
}
