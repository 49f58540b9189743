using System.Threading.Tasks;
using Common.IM;
using Common.IM.Model;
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
        /// <summary>
        /// 初始化 IM SDK
        /// </summary>
        /// <param name="appId">应用号</param>
        /// <returns></returns>
        bool TimInit(uint appId);

        /// <summary>
        /// Sdk对象
        /// </summary>
        IMClient IMBase { get; }

        /// <summary>
        /// 登录 IM
        /// </summary>
        /// <param name="userId">IM 账号</param>
        /// <param name="sign">用户签名</param>
        /// <returns></returns>
        Task<CommResultInfo> TimLoginAsync(string userId, string sign);

        /// <summary>
        /// 获取会话列表
        /// </summary>
        /// <returns></returns>
        Task<ConvInfo[]> TimGetConvsAsync();

        /// <summary>
        /// 收到新消息
        /// </summary>
        event TimGetMsgHandle TimGetMsg;
    }
}
