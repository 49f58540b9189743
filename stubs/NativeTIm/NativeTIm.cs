/*
 * Keeps accounts, friendships, groups, conversations and messages in process memory and answers
 * the Common.IM calls the way the IM C SDK's callbacks do, with no network service behind them.
 * TIMInit rebuilds all state from the seed. Every asynchronous call then goes through Run, which
 * checks init and login, does its work under the Sync lock on a pool thread, fires the collected
 * listener events after leaving the lock, and replies through WithNative. A message is stored once
 * per conversation and shaped for each reader by View.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Common.IM;
using Common.IM.TIMEnum;
using Newtonsoft.Json.Linq;

/// <summary>
/// 替身：即时通信 C SDK（imsdk.dll）及其云服务。按 Common.IM 的调用写成的托管实现，在本进程内存中
/// 保存账号、好友、群与成员、会话、消息和已读计数，经回调以 Common.IM 实体类读取的 Json 键名作答
/// （UTF-8，非托管内存，原样带回 user_data）。回调在后台线程上发出。
/// 种子数据：环境变量 NATIVETIM_SEED 指向的 Json 文件；未设置时用程序目录下的 NativeTImSeed.json
/// （即本目录的同名文件）；文件不存在时从空数据开始。格式：
/// {"users":[{"id","nick","face_url"}], "friends":[["a","b"]],
///  "groups":[{"id","name","type","owner","introduction","notification","members":["a","b"]}]}
/// 每次 TIMInit 重新读入种子并清空会话。
/// </summary>
public static class NativeTIm
{
    public delegate void TIMCommCallbackDelegate(uint code, string desc, IntPtr json_params, IntPtr user_data);
    public delegate void TIMRecvNewMsgCallbackDelegate(IntPtr json_msg_array, IntPtr user_data);
    public delegate void TIMNetworkStatusListenerCallbackDelegate(TIMNetworkStatus status, int code, string desc, IntPtr user_data);
    public delegate void TIMMsgRevokeCallbackDelegate(IntPtr json_msg_locator_array, IntPtr user_data);
    public delegate void TIMMsgElemUploadProgressCallbackDelegate(IntPtr json_msg, uint index, uint cur_size, uint total_size, IntPtr user_data);
    public delegate void TIMConvEventCallbackDelegate(TIMConvEvent conv_event, IntPtr json_conv_array, IntPtr user_data);
    public delegate void TIMKickedOfflineCallbackDelegate(IntPtr user_data);
    public delegate void TIMGroupTipsEventCallbackDelegate(IntPtr json_group_tip_array, IntPtr user_data);
    public delegate void TIMLogCallbackDelegate(TIMLogLevel level, string log, IntPtr user_data);

    private const int ErrInvalid = 1, ErrNoPermission = 2, ErrGroupNotFound = 3, ErrAlreadyMember = 4;
    private const int MemberPageSize = 20, FileChunk = 64 * 1024;
    private static readonly string[] ModifyFields = { "group_name", "notification", "introduction", "face_url", "add_option",
        "max_member_num", "visible", "searchable", "is_shutup_all", "custom_info" };

    private static readonly object Sync = new object();
    private static volatile bool _inited;
    private static uint _appId;
    private static string _logPath, _cfgPath, _userConfig;
    private static volatile string _current;
    private static Listeners _listeners = new Listeners();
    private static Dictionary<string, Listeners> _sessions;
    private static Dictionary<string, JObject> _users;
    private static Dictionary<string, HashSet<string>> _friends;
    private static Dictionary<string, Group> _groups;
    private static Dictionary<string, Dictionary<string, JObject>> _convs;
    private static Dictionary<string, List<JObject>> _messages;
    private static long _uniqueId;

    private class Listeners
    {
        public TIMRecvNewMsgCallbackDelegate NewMsg; public IntPtr NewMsgUd;
        public TIMNetworkStatusListenerCallbackDelegate Network; public IntPtr NetworkUd;
        public TIMMsgRevokeCallbackDelegate Revoke; public IntPtr RevokeUd;
        public TIMMsgElemUploadProgressCallbackDelegate Upload; public IntPtr UploadUd;
        public TIMConvEventCallbackDelegate ConvEvent; public IntPtr ConvEventUd;
        public TIMKickedOfflineCallbackDelegate Kicked; public IntPtr KickedUd;
        public TIMGroupTipsEventCallbackDelegate GroupTips; public IntPtr GroupTipsUd;
        public TIMLogCallbackDelegate Log; public IntPtr LogUd;
        public Listeners Copy() => (Listeners)MemberwiseClone();
    }

    private class Group
    {
        public JObject Info;
        public List<JObject> Members = new List<JObject>();
        public bool Has(string user) => Members.Any(m => (string)m["group_member_info_identifier"] == user);
    }

    private class TImError : Exception
    {
        public readonly int Code;
        public TImError(int code, string desc) : base(desc) { Code = code; }
    }

    public static int TIMInit(uint sdk_app_id, string json_sdk_config)
    {
        var config = string.IsNullOrEmpty(json_sdk_config) ? new JObject() : JObject.Parse(json_sdk_config);
        var seedPath = Environment.GetEnvironmentVariable("NATIVETIM_SEED")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NativeTImSeed.json");
        var seed = File.Exists(seedPath) ? JObject.Parse(File.ReadAllText(seedPath)) : new JObject();
        lock (Sync)
        {
            _appId = sdk_app_id;
            _logPath = (string)config["log_path"];
            _cfgPath = (string)config["cfg_path"];
            _current = null;
            _sessions = new Dictionary<string, Listeners>();
            _users = new Dictionary<string, JObject>();
            _friends = new Dictionary<string, HashSet<string>>();
            _groups = new Dictionary<string, Group>();
            _convs = new Dictionary<string, Dictionary<string, JObject>>();
            _messages = new Dictionary<string, List<JObject>>();
            foreach (var u in seed["users"] ?? new JArray())
            {
                User((string)u["id"])["user_profile_nick_name"] = (string)u["nick"] ?? (string)u["id"];
                _users[(string)u["id"]]["user_profile_face_url"] = (string)u["face_url"] ?? "";
            }
            foreach (var pair in seed["friends"] ?? new JArray())
            {
                Friends((string)pair[0]).Add((string)pair[1]);
                Friends((string)pair[1]).Add((string)pair[0]);
            }
            foreach (var g in seed["groups"] ?? new JArray())
            {
                var group = _groups[(string)g["id"]] = new Group { Info = new JObject
                {
                    ["group_detial_info_group_id"] = g["id"], ["group_detial_info_group_name"] = g["name"],
                    ["group_detial_info_group_type"] = g["type"] ?? 0, ["group_detial_info_introduction"] = g["introduction"] ?? "",
                    ["group_detial_info_notification"] = g["notification"] ?? "", ["group_detial_info_face_url"] = "",
                    ["group_detial_info_create_time"] = Now(), ["group_detial_info_owener_identifier"] = g["owner"],
                    ["group_detial_info_max_member_num"] = 2000, ["group_detial_info_add_option"] = (int)TIMGroupAddOption.Any,
                    ["group_detial_info_custom_info"] = new JArray(),
                } };
                foreach (var m in g["members"] ?? new JArray())
                {
                    AddMember(group, (string)m, (string)m == (string)g["owner"] ? TIMGroupMemberRole.Owner : TIMGroupMemberRole.Normal);
                }
            }
        }
        _inited = true;
        return (int)TIMResult.Success;
    }

    /// <summary>
    /// The config string is only stored here and changes nothing in this stub, while the SDK
    /// applies the settings it is given.
    /// </summary>
    public static int TIMSetConfig(string json_config, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events => _userConfig = json_config, needLogin: false);
    }

    /// <summary>
    /// Unlike the SDK, whose server verifies user_sig, this stub only requires a non-empty
    /// signature. Logging in again as the same user fires the earlier session's kicked-offline
    /// callback before replacing that session.
    /// </summary>
    public static int TIMLogin(string user_id, string user_sig, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        if (string.IsNullOrEmpty(user_id) || string.IsNullOrEmpty(user_sig))
        {
            return (int)TIMResult.ErrParam;
        }
        return Run(cb, user_data, events =>
        {
            if (_sessions.TryGetValue(user_id, out var old) && old.Kicked != null)
            {
                events.Add(() => old.Kicked(old.KickedUd));
            }
            var session = _sessions[user_id] = _listeners.Copy();
            User(user_id);
            _current = user_id;
            events.Add(() => Log(TIMLogLevel.Info, $"app {_appId}: {user_id} logged in"));
            if (session.Network != null)
            {
                events.Add(() => session.Network(TIMNetworkStatus.Connected, 0, "", session.NetworkUd));
            }
            return null;
        }, needLogin: false);
    }

    public static int TIMLogout(TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events =>
        {
            _sessions.Remove(_current);
            _current = null;
            return null;
        });
    }

    public static int TIMFriendshipGetFriendProfileList(TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events => new JArray(Friends(_current).Select(f => new JObject
        {
            ["friend_profile_identifier"] = f,
            ["friend_profile_user_profile"] = User(f),
        })).ToString());
    }

    public static int TIMGroupGetJoinedGroupList(TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events => new JArray(_groups.Values.Where(g => g.Has(_current)).Select(Detail)).ToString());
    }

    public static int TIMGroupGetGroupInfoList(string json_group_getinfo_param, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events => new JArray(JArray.Parse(json_group_getinfo_param).Select(id =>
            _groups.TryGetValue((string)id, out var g)
                ? new JObject { ["get_groups_info_result_code"] = 0, ["get_groups_info_result_desc"] = "", ["get_groups_info_result_info"] = Detail(g) }
                : new JObject { ["get_groups_info_result_code"] = ErrGroupNotFound, ["get_groups_info_result_desc"] = "group not found: " + id })).ToString());
    }

    public static int TIMGroupGetMemberInfoList(string json_group_getmeminfos_param, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events =>
        {
            var param = JObject.Parse(json_group_getmeminfos_param);
            var group = GetGroup((string)param["group_get_members_info_list_param_group_id"]);
            var wanted = param["group_get_members_info_list_param_identifier_array"]?.Values<string>().ToList();
            var members = group.Members.Where(m => wanted == null || wanted.Count == 0 || wanted.Contains((string)m["group_member_info_identifier"])).ToList();
            var start = (int?)param["group_get_members_info_list_param_next_seq"] ?? 0;
            var next = start + MemberPageSize < members.Count ? start + MemberPageSize : 0;
            return new JObject
            {
                ["group_get_memeber_info_list_result_next_seq"] = next,
                ["group_get_memeber_info_list_result_info_array"] = new JArray(members.Skip(start).Take(MemberPageSize)),
            }.ToString();
        });
    }

    public static int TIMGroupModifyGroupInfo(string json_group_modifyinfo_param, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events =>
        {
            var param = JObject.Parse(json_group_modifyinfo_param);
            var info = GetGroup((string)param["group_modify_info_param_group_id"]).Info;
            var flag = (int)(long)param["group_modify_info_param_modify_flag"];
            for (var i = 0; i < ModifyFields.Length; i++)
            {
                var value = param["group_modify_info_param_" + ModifyFields[i]];
                if ((flag & (1 << i)) == 0 || value == null || value.Type == JTokenType.Null)
                {
                    continue;
                }
                if (ModifyFields[i] != "custom_info")
                {
                    info["group_detial_info_" + ModifyFields[i]] = value;
                    continue;
                }
                var customs = (JArray)info["group_detial_info_custom_info"];
                foreach (var custom in value)
                {
                    customs.Where(c => (string)c["group_info_custom_string_info_key"] == (string)custom["group_info_custom_string_info_key"]).ToList().ForEach(c => c.Remove());
                    customs.Add(custom);
                }
            }
            if ((flag & (int)TIMGroupModifyInfoFlag.Owner) != 0)
            {
                info["group_detial_info_owener_identifier"] = param["group_modify_info_param_owner"];
            }
            return null;
        });
    }

    /// <summary>
    /// In this stub a non-member can always join: the group's add option is never consulted,
    /// whereas the SDK can require approval or refuse the request.
    /// </summary>
    public static int TIMGroupJoin(string group_id, string hello_msg, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events =>
        {
            var group = GetGroup(group_id);
            if (group.Has(_current))
            {
                throw new TImError(ErrAlreadyMember, "already a member of " + group_id);
            }
            AddMember(group, _current, TIMGroupMemberRole.Normal);
            GroupTips(group, TIMGroupTipType.Invite, events);
            return null;
        });
    }

    public static int TIMGroupQuit(string group_id, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events =>
        {
            var group = GetGroup(group_id);
            if (!group.Has(_current))
            {
                throw new TImError(ErrNoPermission, "not a member of " + group_id);
            }
            GroupTips(group, TIMGroupTipType.Quit, events);
            group.Members.RemoveAll(m => (string)m["group_member_info_identifier"] == _current);
            return null;
        });
    }

    public static int TIMConvGetConvList(TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events => new JArray(Convs(_current).Values.OrderByDescending(c => (long)c["conv_active_time"])).ToString());
    }

    public static int TIMConvCreate(string conv_id, TIMConvType conv_type, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events =>
        {
            if (conv_type == TIMConvType.Group)
            {
                GetGroup(conv_id);
            }
            return Conv(_current, conv_id, conv_type).ToString();
        });
    }

    public static int TIMConvDelete(string conv_id, TIMConvType conv_type, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events => Convs(_current).Remove((int)conv_type + ":" + conv_id) ? null : throw new TImError(ErrInvalid, "no conversation " + conv_id));
    }

    /// <summary>
    /// Attached files and images are not uploaded to a cloud service in this stub. The local file
    /// is copied into a NativeTImFiles folder under cfg_path, or the temp folder, and the element
    /// gets a file URL to that copy. Upload progress is reported after the message is stored, in 64
    /// KB steps.
    /// </summary>
    public static int TIMMsgSendNewMsg(string conv_id, TIMConvType conv_type, byte[] json_msg_param, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events =>
        {
            var sender = _current;
            var recipients = conv_type == TIMConvType.Group ? GetGroup(conv_id).Members.Select(m => (string)m["group_member_info_identifier"]).ToList()
                : conv_type == TIMConvType.C2C ? new[] { sender, conv_id }.Distinct().ToList() : throw new TImError(ErrInvalid, "bad conversation type");
            if (!recipients.Contains(sender))
            {
                throw new TImError(ErrNoPermission, "not a member of " + conv_id);
            }
            var msg = JObject.Parse(Encoding.UTF8.GetString(json_msg_param));
            var list = Messages(conv_type, sender, conv_id);
            msg["message_conv_id"] = conv_id;
            msg["message_conv_type"] = (int)conv_type;
            msg["message_sender"] = sender;
            msg["message_sender_profile"] = User(sender);
            msg["message_server_time"] = Now();
            msg["message_seq"] = list.Count + 1;
            msg["message_unique_id"] = ++_uniqueId;
            msg["message_status"] = (int)TIMMsgStatus.SendSucc;
            if ((long?)msg["message_client_time"] is null or 0)
            {
                msg["message_client_time"] = Now();
            }
            var uploads = new List<(uint index, long size)>();
            var elems = msg["message_elem_array"] as JArray ?? new JArray();
            for (var i = 0; i < elems.Count; i++)
            {
                var kind = (TIMElemType?)(int?)elems[i]["elem_type"];
                var isFile = kind == TIMElemType.File;
                var path = isFile || kind == TIMElemType.Image ? (string)elems[i][isFile ? "file_elem_file_path" : "image_elem_orig_path"] : null;
                if (string.IsNullOrEmpty(path))
                {
                    continue;
                }
                if (!File.Exists(path))
                {
                    throw new TImError(ErrInvalid, "file not found: " + path);
                }
                // 上传：复制进配置目录下的文件库，元素带上它的 URL 和文件号
                var id = _uniqueId + "_" + i;
                var stored = Path.Combine(_cfgPath ?? Path.GetTempPath(), "NativeTImFiles", id + Path.GetExtension(path));
                // 图片号是聊天面板保存下载的文件名，带上扩展名
                id = isFile ? id : Path.GetFileName(stored);
                Directory.CreateDirectory(Path.GetDirectoryName(stored));
                File.Copy(path, stored, true);
                foreach (var key in isFile ? new[] { "file_elem_" } : new[] { "image_elem_orig_", "image_elem_thumb_", "image_elem_large_" })
                {
                    elems[i][key + "url"] = new Uri(stored).AbsoluteUri;
                    elems[i][key + (isFile ? "file_id" : "id")] = id;
                }
                var length = new FileInfo(path).Length;
                elems[i][isFile ? "file_elem_file_size" : "image_elem_orig_pic_size"] = length;
                uploads.Add(((uint)i, length));
            }
            list.Add(msg);
            var sent = View(msg, sender).ToString();
            if (_sessions.TryGetValue(sender, out var own) && own.Upload != null)
            {
                foreach (var (index, size) in uploads)
                {
                    for (long cur = 0; cur < size;)
                    {
                        var done = cur = Math.Min(size, cur + FileChunk);
                        events.Add(() => WithNative(sent, p => own.Upload(p, index, (uint)done, (uint)size, own.UploadUd)));
                    }
                }
            }
            foreach (var user in recipients)
            {
                var conv = Conv(user, conv_type == TIMConvType.C2C && user != sender ? sender : conv_id, conv_type);
                var view = View(msg, user);
                conv["conv_last_msg"] = view;
                conv["conv_is_has_lastmsg"] = true;
                conv["conv_active_time"] = Now();
                if (user != sender)
                {
                    conv["conv_unread_num"] = (int)conv["conv_unread_num"] + 1;
                }
                if ((user != sender || recipients.Count == 1) && _sessions.TryGetValue(user, out var session) && session.NewMsg != null)
                {
                    var json = new JArray(view).ToString();
                    events.Add(() => WithNative(json, p => session.NewMsg(p, session.NewMsgUd)));
                }
            }
            return sent;
        });
    }

    public static int TIMMsgGetMsgList(string conv_id, TIMConvType conv_type, byte[] json_get_msg_param, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events =>
        {
            var param = JObject.Parse(Encoding.UTF8.GetString(json_get_msg_param));
            var from = (long?)(param["msg_getmsglist_param_last_msg"] as JObject)?["message_seq"];
            var count = (int?)param["msg_getmsglist_param_count"] ?? 0;
            IEnumerable<JObject> list = Messages(conv_type, _current, conv_id);
            list = (bool?)param["msg_getmsglist_param_is_forward"] == true
                ? list.Where(m => from == null || (long)m["message_seq"] >= from)
                : list.Where(m => from == null || (long)m["message_seq"] <= from).Reverse();
            return new JArray(list.Take(count).Select(m => View(m, _current))).ToString();
        });
    }

    public static int TIMMsgReportReaded(string conv_id, TIMConvType conv_type, string json_msg_param, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events =>
        {
            Conv(_current, conv_id, conv_type)["conv_unread_num"] = 0;
            return null;
        });
    }

    public static int TIMProfileGetUserProfileList(byte[] json_get_user_profile_list_param, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events =>
        {
            var ids = JObject.Parse(Encoding.UTF8.GetString(json_get_user_profile_list_param))["friendship_getprofilelist_param_identifier_array"];
            return new JArray((ids?.Values<string>() ?? new string[0]).Where(_users.ContainsKey).Select(id => _users[id])).ToString();
        });
    }

    /// <summary>
    /// Only local paths and file URLs can be fetched in this stub, whereas the SDK downloads the
    /// element's URL over the network.
    /// </summary>
    public static int TIMMsgDownloadElemToPath(string json_download_elem_param, string path, TIMCommCallbackDelegate cb, IntPtr user_data)
    {
        return Run(cb, user_data, events =>
        {
            var url = (string)JObject.Parse(json_download_elem_param)["msg_download_elem_param_url"];
            var source = Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : url;
            if (string.IsNullOrEmpty(source) || !File.Exists(source))
            {
                throw new TImError(ErrInvalid, "file not found: " + url);
            }
            var total = new FileInfo(source).Length;
            // 复制在锁外进行：每块之后报告一次进度，最后一次（current == total）由应答报告
            events.Add(() =>
            {
                using (var input = File.OpenRead(source))
                using (var output = File.Create(path))
                {
                    var buffer = new byte[FileChunk];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        if (output.Position < total)
                        {
                            Reply(cb, 0, "", Progress(output.Position, total), user_data);
                        }
                    }
                }
            });
            return Progress(total, total);
        });
    }

    /// <summary>
    /// Unlike the SDK, where a registered callback takes effect at once, these setters only change
    /// the template that TIMLogin copies into a new session. A user who is already logged in keeps
    /// the callbacks set before that login.
    /// </summary>
    public static void TIMAddRecvNewMsgCallback(TIMRecvNewMsgCallbackDelegate cb, IntPtr user_data) { _listeners.NewMsg = cb; _listeners.NewMsgUd = user_data; }
    public static void TIMSetNetworkStatusListenerCallback(TIMNetworkStatusListenerCallbackDelegate cb, IntPtr user_data) { _listeners.Network = cb; _listeners.NetworkUd = user_data; }
    public static void TIMSetMsgRevokeCallback(TIMMsgRevokeCallbackDelegate cb, IntPtr user_data) { _listeners.Revoke = cb; _listeners.RevokeUd = user_data; }
    public static void TIMSetMsgElemUploadProgressCallback(TIMMsgElemUploadProgressCallbackDelegate cb, IntPtr user_data) { _listeners.Upload = cb; _listeners.UploadUd = user_data; }
    /// <summary>
    /// The conversation-event and revoke callbacks are stored but never called in this stub,
    /// whereas the SDK reports conversation changes and revoked messages through them.
    /// </summary>
    public static void TIMSetConvEventCallback(TIMConvEventCallbackDelegate cb, IntPtr user_data) { _listeners.ConvEvent = cb; _listeners.ConvEventUd = user_data; }
    public static void TIMSetKickedOfflineCallback(TIMKickedOfflineCallbackDelegate cb, IntPtr user_data) { _listeners.Kicked = cb; _listeners.KickedUd = user_data; }
    public static void TIMSetGroupTipsEventCallback(TIMGroupTipsEventCallbackDelegate cb, IntPtr user_data) { _listeners.GroupTips = cb; _listeners.GroupTipsUd = user_data; }
    public static void TIMSetLogCallback(TIMLogCallbackDelegate cb, IntPtr user_data) { _listeners.Log = cb; _listeners.LogUd = user_data; }

    /// <summary>
    /// 未初始化或（需要时）未登录立即返回错误；否则在后台线程上于锁内做事，锁外发出收集到的事件，最后应答
    /// </summary>
    private static int Run(TIMCommCallbackDelegate cb, IntPtr user_data, Func<List<Action>, string> work, bool needLogin = true)
    {
        if (!_inited)
        {
            return (int)TIMResult.ErrSdkUnInit;
        }
        if (needLogin && _current == null)
        {
            return (int)TIMResult.ErrNotLogin;
        }
        Task.Run(() =>
        {
            var events = new List<Action>();
            string json;
            try
            {
                lock (Sync)
                {
                    json = work(events);
                }
                events.ForEach(e => e());
            }
            catch (Exception e)
            {
                Log(TIMLogLevel.Error, e.Message);
                Reply(cb, e is TImError error ? error.Code : ErrInvalid, e.Message, null, user_data);
                return;
            }
            Reply(cb, 0, "", json, user_data);
        });
        return (int)TIMResult.Success;
    }

    private static void Reply(TIMCommCallbackDelegate cb, int code, string desc, string json, IntPtr user_data)
    {
        WithNative(json, p => cb?.Invoke((uint)code, desc, p, user_data));
    }

    /// <summary>
    /// 把 Json 以 UTF-8、NUL 结尾放进非托管内存交给回调，回调返回后释放
    /// </summary>
    private static void WithNative(string json, Action<IntPtr> callback)
    {
        var pointer = IntPtr.Zero;
        if (json != null)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            pointer = Marshal.AllocHGlobal(bytes.Length + 1);
            Marshal.Copy(bytes, 0, pointer, bytes.Length);
            Marshal.WriteByte(pointer, bytes.Length, 0);
        }
        try
        {
            callback(pointer);
        }
        finally
        {
            Marshal.FreeHGlobal(pointer);
        }
    }

    /// <summary>
    /// SDK 日志：追加到 log_path 下的 NativeTIm.log，并交给日志回调
    /// </summary>
    private static void Log(TIMLogLevel level, string text)
    {
        if (_logPath != null)
        {
            lock (Sync)
            {
                File.AppendAllText(Path.Combine(_logPath, "NativeTIm.log"), $"{DateTime.Now:O} {level} {text}{Environment.NewLine}");
            }
        }
        _listeners.Log?.Invoke(level, text, _listeners.LogUd);
    }

    private static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    private static string Progress(long current, long total) => new JObject
    {
        ["msg_download_elem_result_current_size"] = current,
        ["msg_download_elem_result_total_size"] = total,
    }.ToString();

    private static JObject User(string id)
    {
        if (!_users.TryGetValue(id, out var profile))
        {
            profile = _users[id] = new JObject { ["user_profile_identifier"] = id, ["user_profile_nick_name"] = id, ["user_profile_face_url"] = "" };
        }
        return profile;
    }

    private static HashSet<string> Friends(string id) => _friends.TryGetValue(id, out var set) ? set : _friends[id] = new HashSet<string>();

    private static Dictionary<string, JObject> Convs(string id) => _convs.TryGetValue(id, out var convs) ? convs : _convs[id] = new Dictionary<string, JObject>();

    private static JObject Conv(string user, string convId, TIMConvType type)
    {
        var convs = Convs(user);
        if (!convs.TryGetValue((int)type + ":" + convId, out var conv))
        {
            conv = convs[(int)type + ":" + convId] = new JObject
            {
                ["conv_id"] = convId, ["conv_type"] = (int)type, ["conv_owner"] = user, ["conv_unread_num"] = 0,
                ["conv_active_time"] = Now(), ["conv_is_has_lastmsg"] = false, ["conv_is_has_draft"] = false,
            };
        }
        return conv;
    }

    /// <summary>
    /// 会话的消息：群按群号，单聊按两人的账号（不分先后）
    /// </summary>
    private static List<JObject> Messages(TIMConvType type, string user, string convId)
    {
        var key = type == TIMConvType.Group ? "group:" + convId : "c2c:" + string.Join("|", new[] { user, convId }.OrderBy(s => s, StringComparer.Ordinal));
        return _messages.TryGetValue(key, out var list) ? list : _messages[key] = new List<JObject>();
    }

    /// <summary>
    /// 某个用户看到的消息：是否自己发的，单聊的会话号是对方；别人的消息不带发送方的本地路径
    /// </summary>
    private static JObject View(JObject msg, string viewer)
    {
        var view = (JObject)msg.DeepClone();
        var sender = (string)msg["message_sender"];
        view["message_is_from_self"] = sender == viewer;
        if ((int)msg["message_conv_type"] == (int)TIMConvType.C2C && sender != viewer)
        {
            view["message_conv_id"] = sender;
        }
        if (sender != viewer)
        {
            foreach (var elem in (view["message_elem_array"] as JArray ?? new JArray()).OfType<JObject>())
            {
                elem.Remove("file_elem_file_path");
                elem.Remove("image_elem_orig_path");
            }
        }
        return view;
    }

    private static Group GetGroup(string id) => id != null && _groups.TryGetValue(id, out var g) ? g : throw new TImError(ErrGroupNotFound, "group not found: " + id);

    private static JObject Detail(Group group)
    {
        group.Info["group_detial_info_member_num"] = group.Members.Count;
        return group.Info;
    }

    private static void AddMember(Group group, string user, TIMGroupMemberRole role)
    {
        User(user);
        group.Members.Add(new JObject
        {
            ["group_member_info_identifier"] = user, ["group_member_info_join_time"] = Now(),
            ["group_member_info_member_role"] = (int)role, ["group_member_info_shutup_time"] = 0,
        });
    }

    /// <summary>
    /// 当前用户入群或退群：发给群里每个已登录的成员（含他自己）
    /// </summary>
    private static void GroupTips(Group group, TIMGroupTipType type, List<Action> events)
    {
        var tips = new JObject
        {
            ["elem_type"] = (int)TIMElemType.GroupTips, ["group_tips_elem_tip_type"] = (int)type,
            ["group_tips_elem_op_user"] = _current, ["group_tips_elem_group_id"] = group.Info["group_detial_info_group_id"],
            ["group_tips_elem_group_name"] = group.Info["group_detial_info_group_name"], ["group_tips_elem_time"] = Now(),
            ["group_tips_elem_user_array"] = new JArray(_current), ["group_tips_elem_op_user_info"] = User(_current),
            ["group_tips_elem_member_num"] = group.Members.Count,
        }.ToString();
        foreach (var member in group.Members.Select(m => (string)m["group_member_info_identifier"]))
        {
            if (_sessions.TryGetValue(member, out var session) && session.GroupTips != null)
            {
                events.Add(() => WithNative(tips, p => session.GroupTips(p, session.GroupTipsUd)));
            }
        }
    }
}
