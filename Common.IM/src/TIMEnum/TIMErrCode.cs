namespace Common.IM.TIMEnum
{
    /// <summary>
    /// 回调错误码（SDK 回调中的 code）
    /// </summary>
    public enum TIMErrCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        ERR_SUCC = 0,

        /// <summary>
        /// 账号已在其他地方登录，被踢下线
        /// </summary>
        ERR_LOGIN_KICKED_OFF_BY_OTHER = 6208,
    }
}
