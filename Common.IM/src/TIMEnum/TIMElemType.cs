/*
 * Message element kinds numbered 0 to 11, from text through profile change, plus Unknown at -1,
 * the only negative value.
 */
namespace Common.IM.TIMEnum
{
    /// <summary>
    /// 消息元素类型
    /// </summary>
    public enum TIMElemType
    {
        Text = 0,
        Image = 1,
        Sound = 2,
        Custom = 3,
        File = 4,
        GroupTips = 5,
        Face = 6,
        Location = 7,
        GroupReport = 8,
        Video = 9,
        FriendChange = 10,
        ProfileChange = 11,
        /// <summary>
        /// 未知类型
        /// </summary>
        Unknown = -1,
    }
}
