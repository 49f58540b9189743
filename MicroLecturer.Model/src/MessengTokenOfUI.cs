namespace MicroLecturer.Model
{
    /// <summary>
    /// UI程序可以发送的消息类型
    /// </summary>
    public enum MessengTokenOfUI
    {
        /// <summary>
        /// 测试用户是否已经登录到套间Tim
        /// </summary>
        testLoginedOfTIM=0,
        /// <summary>
        /// 用户已经登录到套间平台
        /// </summary>
        LoginedOfPlatform,
        /// <summary>
        /// 发送新消息
        /// </summary>
        SendANewMessenger,
        /// <summary>
        /// 通知收到新消息
        /// </summary>
        NotifyNewMessenger,
        /// <summary>
        /// 通知关闭通知弹出窗
        /// </summary>
        NotifyCloseTip,
        /// <summary>
        /// 通知获取新消息
        /// </summary>
        NotifyGetNewMessage,
        /// <summary>
        /// 会话切换
        /// </summary>
        ConvChange,
        /// <summary>
        /// 退出程序
        /// </summary>
        ExitApp,
        /// <summary>
        /// 设置主界面状态
        /// </summary>
        SetMainWinStatus,
        /// <summary>
        /// 打开软件界面
        /// </summary>
        OpenWindow,
        /// <summary>
        /// 异地登录了
        /// </summary>
        OtherPlaceLogin,
        /// <summary>
        /// 打开应用模块
        /// </summary>
        OpenAppModel,

        /// <summary>
        /// 设置用户在线状态
        /// </summary>
        SetUserNetStatus,
        /// <summary>
        /// 关闭设置用户状态的弹出窗
        /// </summary>
        CloseSetUserNetStatusPopup,

        /// <summary>
        /// 消息已读
        /// </summary>
        NotifyReadConv,

        /// <summary>
        /// 任务栏消息通知
        /// </summary>
        HasMsgTaskbarPrompt,
        /// <summary>
        /// 重启软件
        /// </summary>
        RestartApp,

        /// <summary>
        /// 打开直播
        /// </summary>
        OpenLiveWindow
    

    }
}
