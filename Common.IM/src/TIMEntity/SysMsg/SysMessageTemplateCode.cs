namespace Common.IM.TIMEntity.SysMsg
{
    /// <summary>
    /// 模板代码
    /// </summary>
    public enum SysMessageTemplateCode
    {
        /// <summary>
        /// Zero marks the absence of a template; real codes start at 1.
        /// </summary>
        None = 0,
        /// <summary>
        ///  第一次登陆
        /// </summary>
        FIRST_LOGIN_STUDENT = 1,

        /// <summary>
        /// The first-login codes 1–3 differ only by the user's role.
        /// </summary>
        FIRST_LOGIN_MANAGER = 2,
        /// <summary>
        /// The teacher variant completes the first-login group of codes 1–3.
        /// </summary>
        FIRST_LOGIN_TEACHER = 3,

        /// <summary>
        /// 创建直播提醒-参与人
        /// </summary>
        CREATE_LIVE_JOIN_PERSON = 4,
        /// <summary>
        /// 创建直播提醒-教师
        /// </summary>
        CREATE_LIVE_TEACHER = 5,
        /// <summary>
        /// 修改直播通知-时间
        /// </summary>
        UPDATE_LIVE_START_TIME = 6,
        /// <summary>
        /// 修改直播通知-教师
        /// </summary>
        UPDATE_LIVE_TEACHER = 7,

        /// <summary>
        /// 删除直播通知-参与人
        /// </summary>
        DELETE_LIVE_JOIN_PERSON = 8,

        /// <summary>
        /// 删除直播通知-教师
        /// </summary>
        DELETE_LIVE = 9,

        /// <summary>
        /// 直播开始前10分钟通知参与人
        /// </summary>
        LIVE_START = 10,
        /// <summary>
        /// 直播开始前10分钟通知教师
        /// </summary>
        LIVE_START_TEACHER_REMIND = 11,

        /// <summary>
        /// 直播进行中，新增参与人提醒
        /// </summary>
        LIVE_ING_ADD_PERSON = 12,

        /// <summary>
        /// 回放文件发布
        /// </summary>
        PLAY_BACK_FILE_UPLOAD = 13,

        /// <summary>
        /// 录课申请通过
        /// </summary>
        LIVE_AUDIT_PASS = 14,

        /// <summary>
        /// 录课申请不通过
        /// </summary>
        LIVE_AUDIT_NO_PASS =15,

        
    }
}
