using System;
using System.ComponentModel;

namespace Common.IM.TIMEnum
{
    ///<summary>
    /// 返回值类型定义
    ///</summary>
    public enum TIMResult
    {
        /// <summary>
        /// 接口调用成功
        /// </summary>
        [Description("接口调用成功")]
        Success = 0,

        /// <summary>
        /// 接口调用失败，ImSDK未初始化
        /// </summary>
        [Description("接口调用失败，ImSDK未初始化")]
        ErrSdkUnInit = -1,

        /// <summary>
        /// 接口调用失败，用户未登录
        /// </summary>
        [Description("接口调用失败，用户未登录")]
        ErrNotLogin = -2,

        /// <summary>
        /// 接口调用失败，错误的Json格式或Json Key
        /// </summary>
        [Description("接口调用失败，错误的Json格式或Json Key")]
        ErrJson = -3,

        /// <summary>
        /// 接口调用成功，参数错误
        /// </summary>
        [Description("接口调用成功，参数错误")]
        ErrParam = -4,

        /// <summary>
        /// 接口调用成功，无效的会话
        /// </summary>
        [Description("接口调用成功，无效的会话")]
        ErrConv = -5,

        /// <summary>
        /// 接口调用成功，无效的群组
        /// </summary>
        [Description("接口调用成功，无效的群组")]
        ErrGroup = -6,
    }

    /// <summary>
    /// 以下枚举类型值是主动从IM云端拉取关系链后，即TIMCgiServerBasedFriendshipManager中回调的
    /// </summary>
    internal enum TIMFriendCheckRelation
    {
        /// <summary>
        /// 无关系
        /// </summary>
        [Description("无关系")]
        NoRelation,

        /// <summary>
        /// 仅A中有B
        /// </summary>
        [Description("仅A中有B")]
        AWithB,

        /// <summary>
        /// 仅B中有A
        /// </summary>
        [Description("仅B中有A")]
        BWithA,

        /// <summary>
        /// 双向
        /// </summary>
        [Description("双向")]
        BothWay,
    }

    /// <summary>
    /// 用户性别定义
    /// </summary>
    public enum TIMGenderType
    {
        /// <summary>
        /// 未知
        /// </summary>
        [Description("未知")]
        Unkown,

        /// <summary>
        /// 男
        /// </summary>
        [Description("男")]
        Male,

        /// <summary>
        /// 女
        /// </summary>
        [Description("女")]
        Female,
    }

    /// <summary>
    /// 资料加好友的权限选项
    /// </summary>
    public enum TIMProfileAddPermission
    {
        /// <summary>
        /// 未知
        /// </summary>
        [Description("未知")]
        Unknown,

        /// <summary>
        /// 允许任何人添加好友
        /// </summary>
        [Description("允许任何人添加好友")]
        AllowAny,

        /// <summary>
        /// 添加好友需要验证
        /// </summary>
        [Description("添加好友需要验证")]
        NeedConfirm,

        /// <summary>
        /// 拒绝任何人添加好友
        /// </summary>
        [Description("拒绝任何人添加好友")]
        DenyAny,
    }

    /// <summary>
    /// 对好友的响应类型
    /// </summary>
    public enum TIMFriendResponseAction
    {
        /// <summary>
        /// 同意
        /// </summary>
        [Description("同意")]
        Agree,

        /// <summary>
        /// 同意并加我为好友
        /// </summary>
        [Description("同意并添加")]
        AgreeAndAdd,

        /// <summary>
        /// 拒绝
        /// </summary>
        [Description("拒绝")]
        Reject,
    }

    /// <summary>
    /// 未决请求的类型
    /// </summary>
    public enum TIMFriendPendencyType
    {
        /// <summary>
        /// 别人发给我的
        /// </summary>
        [Description("别人发给我的")]
        ComeIn,

        /// <summary>
        /// 我发给别人的
        /// </summary>
        [Description("我发给别人的")]
        SendOut,

        /// <summary>
        /// 双向的
        /// </summary>
        [Description("双向的")]
        Both,
    }   

    /// <summary>
    /// 以下枚举类型值是主动从IM云端拉取关系链后，即TIMCgiServerBasedFriendshipManager中回调的
    /// </summary>
    public enum TIMFriendType
    {
        /// <summary>
        /// 单向好友：用户A的好友表中有用户B，但B的好友表中却没有A
        /// </summary>
        [Description("单向好友：用户A的好友表中有用户B，但B的好友表中却没有A")]
        Signle,

        /// <summary>
        /// 双向好友：用户A的好友表中有用户B，B的好友表中也有A
        /// </summary>
        [Description("双向好友：用户A的好友表中有用户B，B的好友表中也有A")]
        Both,
    }

    /// <summary>
    /// 群组加群选项
    /// </summary>
    public enum TIMGroupAddOption
    {
        /// <summary>
        /// 禁止加群
        /// </summary>
        [Description("禁止加群")]
        Forbid = 0,

        /// <summary>
        /// 需要管理员审核
        /// </summary>
        [Description("需要管理员审批")]
        Auth = 1,

        /// <summary>
        /// 任何人都可以加群
        /// </summary>
        [Description("任何人都可以加群")]
        Any = 2
    }

    /// <summary>
    /// 群消息选项
    /// </summary>
    public enum TIMGroupReceiveMessageOpt
    {
        /// <summary>
        /// 接收群消息 并提示
        /// </summary>
        [Description("接收群消息 并提示")]
        ReceiveAndNotify = 0,

        /// <summary>
        /// 不接收群消息, 服务器不会进行转发
        /// </summary>
        [Description("不接收群消息, 服务器不会进行转发")]
        NotReceive = 1,

        /// <summary>
        /// 接收群消息,不提示
        /// </summary>
        [Description("接收群消息,不提示")]
        ReceiveNotNotify = 2,
    }

    /// <summary>
    /// 群角色类型
    /// </summary>
    public enum TIMGroupMemberRole
    {
        /// <summary>
        /// 未定义
        /// </summary>
        [Description("未定义")]
        None = 0,

        /// <summary>
        /// 群成员
        /// </summary>
        [Description("群成员")]
        Normal = 1,

        /// <summary>
        /// 管理员
        /// </summary>
        [Description("管理员")]
        Admin = 2,

        /// <summary>
        /// 超级管理员(群主）
        /// </summary>
        [Description("超级管理员(群主）")]
        Owner = 3
    }

    /// <summary>
    /// 群成员信息标记
    /// </summary>
    public enum TIMGroupMemberInfoFlag
    {
        /// <summary>
        /// 无
        /// </summary>
        [Description("无")]
        None = 0,

        /// <summary>
        /// 加入时间
        /// </summary>
        [Description("加入时间")]
        JoinTime = 0x1,

        /// <summary>
        /// 群消息接收选项
        /// </summary>
        [Description("群消息接收选项")]
        MsgFlag = 0x2,

        /// <summary>
        /// 成员已读消息seq
        /// </summary>
        [Description("成员已读消息seq")]
        MsgSeq = 0x4,

        /// <summary>
        /// 成员角色
        /// </summary>
        [Description("成员角色")]
        MemberRole = 0x8,

        /// <summary>
        /// 禁言时间。0: 没有禁言
        /// </summary>
        [Description("禁言时间。0: 没有禁言")]
        ShutupUntill = 0x10,

        /// <summary>
        /// 群名片
        /// </summary>
        [Description("群名片")]
        NameCard = 0x20,
    }

    /// <summary>
    /// 群成员角色类型
    /// </summary>
    public enum TIMGroupMemberRoleFlag
    {
        /// <summary>
        /// 获取全部角色类型
        /// </summary>
        [Description("获取全部角色类型")]
        All = 0x0,

        /// <summary>
        /// 获取所有者(群主)
        /// </summary>
        [Description("获取所有者(群主)")]
        Owner = 0x1,

        /// <summary>
        /// 获取管理员，不包括群主
        /// </summary>
        [Description("获取管理员，不包括群主")]
        Admin = 0x2,

        /// <summary>
        /// 获取普通群成员，不包括群主和管理员
        /// </summary>
        [Description("获取普通群成员，不包括群主和管理员")]
        Member = 0x4,
    }

    ///<summary>
    /// 修改群成员信息标记, 可以通过或操作进行组合
    ///</summary>
    [Flags]
    public enum TIMGroupModifyInfoFlag
    {
        /// <summary>
        /// 无变更
        /// </summary>
        [Description("")]
        None = 0,

        /// <summary>
        /// 修改群组名称
        /// </summary>
        [Description("修改群组名称")]
        Name = 0x1,

        /// <summary>
        /// 修改群公告
        /// </summary>
        [Description("修改群公告")]
        Notification = 0x2,

        /// <summary>
        /// 修改群简介
        /// </summary>
        [Description("修改群简介")]
        Introduction = 0x4,

        /// <summary>
        /// 修改群头像URL
        /// </summary>
        [Description("修改群头像URL")]
        FaceUrl = 0x8,

        /// <summary>
        /// 修改群组添加选项
        /// </summary>
        [Description("修改群组添加选项")]
        AddOption = 0x10,

        /// <summary>
        /// 修改群最大成员数
        /// </summary>
        [Description("修改群最大成员数")]
        MaxMemberNum = 0x20,

        /// <summary>
        /// 修改群是否可见
        /// </summary>
        [Description("修改群是否可见")]
        Visible = 0x40,

        /// <summary>
        /// 修改群是否被搜索
        /// </summary>
        [Description("修改群是否被搜索")]
        Searchable = 0x80,

        /// <summary>
        /// 修改群是否全体禁言
        /// </summary>
        [Description("修改群是否全体禁言")]
        ShutupAll = 0x100,

        /// <summary>
        /// 修改群自定义信息
        /// </summary>
        [Description("修改群自定义信息")]
        Custom = 0x200,

        /// <summary>
        /// 修改群主
        /// </summary>
        [Description("修改群主")]
        Owner = int.MinValue,
    }

    ///<summary>
    /// 群组类型
    ///</summary>
    public enum TIMGroupType
    {
        /// <summary>
        /// 公开群
        /// </summary>
        [Description("公开群")]
        Public = 0,

        /// <summary>
        /// 私有群
        /// </summary>
        [Description("私有群")]
        Private = 1,

        /// <summary>
        /// 聊天室
        /// </summary>
        [Description("聊天室")]
        ChatRoom = 2,

        /// <summary>
        /// 在线成员广播大群
        /// </summary>
        [Description("在线成员广播大群")]
        BChatRoom = 3,

        /// <summary>
        /// 互动直播聊天室
        /// </summary>
        [Description("互动直播聊天室")]
        AVChatRoom = 4
    }

    /// <summary>
    /// 群系统消息类型
    /// </summary>
    public enum TIMGroupReportType
    {
        /// <summary>
        /// 不支持或无效的 report_id
        /// </summary>
        [Description("未知类型")]
        None = 0,

        /// <summary>
        /// 申请加群(只有管理员会接收到)
        /// </summary>
        [Description("申请加群(只有管理员会接收到)")]
        AddRequest = 1,

        /// <summary>
        /// 申请加群被同意(只有申请人自己接收到)
        /// </summary>
        [Description("申请加群被同意(只有申请人自己接收到)")]
        AddAccept = 2,

        /// <summary>
        /// 申请加群被拒绝(只有申请人自己接收到)
        /// </summary>
        [Description("申请加群被拒绝(只有申请人自己接收到)")]
        AddRefuse = 3,

        /// <summary>
        /// 被管理员踢出群(只有被踢者接收到)
        /// </summary>
        [Description("被管理员踢出群(只有被踢者接收到)")]
        BeKicked = 4,

        /// <summary>
        /// 群被解散(全员接收)
        /// </summary>
        [Description("群被解散(全员接收)")]
        Delete = 5,

        /// <summary>
        /// 创建群(创建者接收, 不展示)
        /// </summary>
        [Description("创建群(创建者接收, 不展示)")]
        Create = 6,

        /// <summary>
        /// 邀请加群(被邀请者接收)
        /// </summary>
        [Description("邀请加群(被邀请者接收)")]
        Invite = 7,

        /// <summary>
        /// 主动退群(主动退出者接收, 不展示)
        /// </summary>
        [Description("主动退群(主动退出者接收, 不展示)")]
        Quit = 8,

        /// <summary>
        /// 设置管理员(被设置者接收)
        /// </summary>
        [Description("设置管理员(被设置者接收)")]
        GrantAdmin = 9,

        /// <summary>
        /// 取消管理员(被取消者接收)
        /// </summary>
        [Description("取消管理员(被取消者接收)")]
        CancelAdmin = 10,

        /// <summary>
        /// 群已被回收(全员接收, 不展示)
        /// </summary>
        [Description("群已被回收(全员接收, 不展示)")]
        RevokeAdmin = 11,

        /// <summary>
        /// 邀请加群(只有被邀请者会接收到)
        /// </summary>
        [Description(" 邀请加群(只有被邀请者会接收到)")]
        InviteReq = 12,

        /// <summary>
        /// 邀请加群被同意(只有发出邀请者会接收到)
        /// </summary>
        [Description("邀请加群被同意(只有发出邀请者会接收到)")]
        InviteAccept = 13,

        /// <summary>
        /// 邀请加群被拒绝(只有发出邀请者会接收到)
        /// </summary>
        [Description("邀请加群被拒绝(只有发出邀请者会接收到)")]
        InviteRefuse = 14,

        /// <summary>
        /// 已读上报多终端同步通知(只有上报人自己收到)
        /// </summary>
        [Description("已读上报多终端同步通知(只有上报人自己收到)")]
        ReadReport = 15,

        /// <summary>
        /// 用户自定义通知(默认全员接收)
        /// </summary>
        [Description("用户自定义通知(默认全员接收)")]
        UserDefine = 16,
    }

    /// <summary>
    /// 以下类型值定义取自对TIMGroupAssistant回调数据的分析
    /// </summary>   
    internal enum TIMGroupPendencyType
    {
        /// <summary>
        /// 请求加群
        /// </summary>
        [Description("请求加群")]
        RequestJoin,

        /// <summary>
        /// 邀请加群
        /// </summary>
        [Description("邀请加群")]
        InviteJoin,

        /// <summary>
        /// 邀请和请求的
        /// </summary>
        [Description("邀请和请求的")]
        ReqAndInvite,
    }

    /// <summary>
    /// 以下类型值定义取自对TIMGroupAssistant回调数据的分析
    /// </summary>   
    internal enum TIMGroupPendencyHandle
    {
        /// <summary>
        /// 未处理
        /// </summary>
        [Description("未处理")]
        NotHandle,

        /// <summary>
        /// 状态为他人处理
        /// </summary>
        [Description("他人处理")]
        OtherHandle,

        /// <summary>
        /// 操作方处理
        /// </summary>
        [Description("操作方处理")]
        OperatorHandle,
    }

    /// <summary>
    /// 未决请求处理结果
    /// </summary>
    internal enum TIMGroupPendencyHandleResult
    {
        /// <summary>
        /// 拒绝
        /// </summary>
        [Description("拒绝")]
        Refuse,

        /// <summary>
        /// 同意
        /// </summary>
        [Description("同意")]
        Accept,
    }

    /// <summary>
    /// 群TIP提示类型
    /// </summary>
    public enum TIMGroupTipType
    {
        /// <summary>
        /// 无效的群提示
        /// </summary>
        [Description("无效的群提示")]
        None = 0,

        /// <summary>
        /// 邀请加入提示
        /// </summary>
        [Description("邀请加入提示")]
        Invite = 0x01,

        /// <summary>
        /// 退群提示
        /// </summary>
        [Description("退群提示")]
        Quit = 0x02,

        /// <summary>
        /// 踢人提示
        /// </summary>
        [Description("踢人提示")]
        Kick = 0x03,

        /// <summary>
        /// 设置管理员提示
        /// </summary>
        [Description("设置管理员提示")]
        SetAdmin = 0x04,

        /// <summary>
        /// 取消管理员提示
        /// </summary>
        [Description("取消管理员提示")]
        CancelAdmin = 0x05,

        /// <summary>
        /// 群信息修改提示
        /// </summary>
        [Description("群信息修改提示")]
        GroupInfoChange = 0x06,

        /// <summary>
        /// 群成员信息修改提示
        /// </summary>
        [Description("群成员信息修改提示")]
        MemberInfoChange = 0x07
    }

    /// <summary>
    /// 以下枚举类型值定义取自对IM云仓库回调的分析总结
    /// </summary>
    internal enum TIMGroupMemberModifyInfoFlag
    {
        /// <summary>
        /// 无变更
        /// </summary>
        [Description("")]
        None = 0,

        /// <summary>
        /// 修改消息接收选项
        /// </summary>
        [Description("修改消息接收选项")]
        MsgFlag = 0x1,

        /// <summary>
        /// 修改成员角色
        /// </summary>
        [Description("修改成员角色")]
        MemberRole = 0x2,

        /// <summary>
        /// 修改禁言时间
        /// </summary>
        [Description("修改禁言时间")]
        ShutupTime = 0x4,

        /// <summary>
        /// 修改群名片
        /// </summary>
        [Description("修改群名片")]
        NameCard = 0x8,

        /// <summary>
        /// 修改群成员自定义信息
        /// </summary>
        [Description("修改群成员自定义信息")]
        Custom = 0x10,
    }

    /// <summary>
    /// 修改群组信息时，具体哪些信息发生了变更
    /// </summary>
    public enum TIMGroupTipGroupChangeFlag
    {
        /// <summary>
        /// 无变更
        /// </summary>
        Unknown,

        /// <summary>
        /// 修改群组名称
        /// </summary>
        [Description("修改群组名称")]
        Name,

        /// <summary>
        /// 修改群简介
        /// </summary>
        [Description("修改群简介")]
        Introduction,

        /// <summary>
        /// 修改群公告
        /// </summary>
        [Description("修改群公告")]
        Notification,

        /// <summary>
        /// 修改群头像URL
        /// </summary>
        [Description("修改群头像URL")]
        FaceUrl,

        /// <summary>
        /// 修改群所有者
        /// </summary>
        [Description("修改群所有者")]
        Owner,

        /// <summary>
        /// 自定义字段修改
        /// </summary>
        Custom,
    }

    /// <summary>
    /// C# 层的连接状态定义
    /// </summary>
    public enum TIMNetworkStatus
    {
        /// <summary>
        /// 已连接
        /// </summary>
        [Description("已连接")]
        Connected,

        /// <summary>
        /// 失去连接
        /// </summary>
        [Description("失去连接")]
        Disconnected,

        /// <summary>
        /// 正在连接
        /// </summary>
        [Description("正在连接")]
        Connecting,

        /// <summary>
        /// 连接失败
        /// </summary>
        [Description("连接失败")]
        ConnectFailed,
    }

    ///<summary>
    /// 用户资料修改类型定义
    ///</summary>
    public enum TIMProfileChangeType
    {
        /// <summary>
        /// 未知类型
        /// </summary>
        [Description("未知类型")]
        None,

        /// <summary>
        /// 资料修改
        /// </summary>
        [Description("资料修改")]
        Profile,
    }

    /// <summary>
    /// 以下类型值定义取自对TIMFriendshipAssistant回调数据的分析总结
    /// </summary>    
    public enum TIMFriendChangeType
    {
        /// <summary>
        /// 未知类型
        /// </summary>
        [Description("未知类型")]
        None,

        /// <summary>
        /// 好友表增加
        /// </summary>
        [Description("好友表增加")]
        FriendAdd,

        /// <summary>
        /// 好友表删除
        /// </summary>
        [Description("好友表删除")]
        FriendDel,

        /// <summary>
        /// 未决增加
        /// </summary>
        [Description("未决增加")]
        PendencyAdd,

        /// <summary>
        /// 未决删除 多终端同步
        /// </summary>
        [Description("未决删除 多终端同步")]
        PendencyDel,

        /// <summary>
        /// 黑名单添加
        /// </summary>
        [Description("黑名单添加")]
        BlackListAdd,

        /// <summary>
        /// 黑名单删除
        /// </summary>
        [Description("黑名单删除")]
        BlackListDel,

        /// <summary>
        /// 未决已读上报
        /// </summary>
        [Description("未决已读上报")]
        PendencyReadedReport,

        /// <summary>
        /// 好友数据更新
        /// </summary>
        [Description("好友数据更新")]
        FriendProfileUpdate,

        /// <summary>
        /// 分组增加
        /// </summary>
        [Description("分组增加")]
        FriendGroupAdd,

        /// <summary>
        /// 分组删除
        /// </summary>
        [Description("分组删除")]
        FriendGroupDel,

        /// <summary>
        /// 分组修改
        /// </summary>
        [Description("分组修改")]
        FriendGroupModify,
    }

    /// <summary>
    /// 消息优先级
    /// </summary>
    public enum TIMMsgPriority
    {
        /// <summary>
        /// 高优先级，云端会优先下发
        /// </summary>
        High,

        /// <summary>
        /// 普通优先级
        /// </summary>
        Normal,

        /// <summary>
        /// 低优先级，频率控制额度比普通消息低50%
        /// </summary>
        Low,

        /// <summary>
        /// 最低优先级，频率控制额度比普通消息低50%，且消息不计入消息未读数
        /// </summary>
        Lowest
    }

    /// <summary>
    /// 离线推送功能控制字
    /// </summary>
    public enum TIMOfflinePushFlag
    {
        /// <summary>
        /// 默认使用用户消息机制进行推送
        /// </summary>
        Default,

        /// <summary>
        /// 不进行Push通知，纯粹地为了换取对方是否在线
        /// </summary>
        NoPush
    }

    /// <summary>
    /// 图片压缩等级的取值
    /// </summary>
    public enum TIMImageLevel
    {
        /// <summary>
        /// 原图
        /// </summary>
        Orig = 0,

        /// <summary>
        /// 压缩图
        /// </summary>
        Compression = 1,

        /// <summary>
        /// 高清图
        /// </summary>
        HD = 2
    }

    /// <summary>
    /// 消息状态类型
    /// </summary>
    public enum TIMMsgStatus
    {
        /// <summary>
        /// 消息正在发送
        /// </summary>
        [Description("消息正在发送")]
        Sending = 1,
        /// <summary>
        /// 消息发送成功
        /// </summary>
        [Description("消息发送成功")]
        SendSucc = 2,

        /// <summary>
        /// 消息发送失败
        /// </summary>
        [Description("消息发送失败")]
        SendFail = 3,

        /// <summary>
        /// 消息已删除
        /// </summary>
        [Description("消息已删除")]
        Deleted = 4,

        /// <summary>
        /// 消息导入状态
        /// </summary>
        [Description("消息导入状态")]
        LocalImported = 5,

        /// <summary>
        /// 消息撤回状态
        /// </summary>
        [Description("消息撤回状态")]
        Revoked = 6
    }

    /// <summary>
    /// IM三端枚举定义
    /// </summary>
    public enum TIMPlatform
    {
        /// <summary>
        /// 其他
        /// </summary>
        Other = 0,

        /// <summary>
        /// Windows
        /// </summary>
        Windows = 1,

        /// <summary>
        /// Android
        /// </summary>
        Android = 2,

        /// <summary>
        /// iOS
        /// </summary>
        IOS = 3,

        /// <summary>
        /// MAC OS
        /// </summary>
        Mac = 4,

        /// <summary>
        /// 模拟器
        /// </summary>
        Simulator = 5
    }
}
