using System;
using Common.IM;
using Common.IM.TIMEnum;

/// <summary>
/// 即时通信 C SDK（imsdk.dll）及其云服务的替身（进行中：先声明委托与函数）
/// </summary>
public static partial class NativeTIm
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

    private const int NotReady = (int)TIMResult.ErrSdkUnInit;

    public static int TIMInit(uint sdk_app_id, string json_sdk_config) => NotReady;
    public static int TIMSetConfig(string json_config, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMLogin(string user_id, string user_sig, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMLogout(TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMFriendshipGetFriendProfileList(TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMGroupGetJoinedGroupList(TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMGroupGetGroupInfoList(string json_group_getinfo_param, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMGroupGetMemberInfoList(string json_group_getmeminfos_param, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMGroupModifyGroupInfo(string json_group_modifyinfo_param, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMGroupJoin(string group_id, string hello_msg, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMGroupQuit(string group_id, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMConvGetConvList(TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMConvCreate(string conv_id, TIMConvType conv_type, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMConvDelete(string conv_id, TIMConvType conv_type, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMMsgSendNewMsg(string conv_id, TIMConvType conv_type, byte[] json_msg_param, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMMsgGetMsgList(string conv_id, TIMConvType conv_type, byte[] json_get_msg_param, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMMsgReportReaded(string conv_id, TIMConvType conv_type, string json_msg_param, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMProfileGetUserProfileList(byte[] json_get_user_profile_list_param, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;
    public static int TIMMsgDownloadElemToPath(string json_download_elem_param, string path, TIMCommCallbackDelegate cb, IntPtr user_data) => NotReady;

    public static void TIMAddRecvNewMsgCallback(TIMRecvNewMsgCallbackDelegate cb, IntPtr user_data) { }
    public static void TIMSetNetworkStatusListenerCallback(TIMNetworkStatusListenerCallbackDelegate cb, IntPtr user_data) { }
    public static void TIMSetMsgRevokeCallback(TIMMsgRevokeCallbackDelegate cb, IntPtr user_data) { }
    public static void TIMSetMsgElemUploadProgressCallback(TIMMsgElemUploadProgressCallbackDelegate cb, IntPtr user_data) { }
    public static void TIMSetConvEventCallback(TIMConvEventCallbackDelegate cb, IntPtr user_data) { }
    public static void TIMSetKickedOfflineCallback(TIMKickedOfflineCallbackDelegate cb, IntPtr user_data) { }
    public static void TIMSetGroupTipsEventCallback(TIMGroupTipsEventCallbackDelegate cb, IntPtr user_data) { }
    public static void TIMSetLogCallback(TIMLogCallbackDelegate cb, IntPtr user_data) { }
}
