using System.Threading.Tasks;
using Common.IM;
using Common.IM.Model;
using Common.IM.TIMEntity.Group;
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEnum;

namespace MicroLecturer.IServices
{
    /// <summary>
    /// 消息通知
    /// </summary>
    public delegate void TimGetMsgHandle(Message message);

    /// <summary>
    /// 网络状态变化
    /// </summary>
    public delegate void TimNetworkStatusChangedHandle(TIMNetworkStatus status);

    /// <summary>
    /// 即时通信服务
    /// </summary>
    public interface ITIMServercs
    {
        bool TimInit(uint appId);

        IMClient IMBase { get; }

        Task<CommResultInfo> TimLoginAsync(string userId, string sign);

        Common.IM.TIMEntity.UserProfile.UserProfile CurrentUser { get; }

        Task<GroupDetailInfo[]> TimGetGroupsAsync();

        Task<ConvInfo[]> TimGetConvsAsync();

        Task TimCreateConvsAsync();

        Task<GroupMemberInfo[]> TimGetGroupMemberAsync(string groupId);

        event TimGetMsgHandle TimGetMsg;

        event TimNetworkStatusChangedHandle TimNetworkStatusChanged;
    }
}
