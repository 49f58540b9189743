namespace MicroLecturer.Model.Base
{
    /// <summary>
    /// 内部消息定义
    /// </summary>
    public enum TIMMessengerToken
    {
        /// <summary>
        /// 声网登录
        /// </summary>
        TIMLogin,
        /// <summary>
        /// 获取加入的群及其成员
        /// </summary>
        TIMGroupGetJoinedGroupList,

        /// <summary>
        /// 获取会话列表
        /// </summary>
        TIMConvGetConvList,

        /// <summary>
        /// 获取用户信息列表
        /// </summary>
        TIMGroupGetMemberInfoList,
        /// <summary>
        /// 获取群组列表
        /// </summary>
        TIMGroupGetGroupInfoList,
        /// <summary>
        /// 接收信息回调
        /// </summary>
        TIMRecvNewMsgCallback,
        /// <summary>
        /// 获取消息列表
        /// </summary>
        TIMMsgGetMsgList,
        /// <summary>
        /// 创建会话
        /// </summary>
        TIMConvCreate
    }
}
