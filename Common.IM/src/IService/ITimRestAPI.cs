using Common.IM.Model;
using Common.IM.TIMEntity.UserProfile;
using System.Threading.Tasks;

namespace Common.IM.IService
{
    /// <summary>
    /// Tim RestAPI接口
    /// </summary>
    public interface ITimRestAPI
    {
        /// <summary>
        /// Called before the other members so that later calls have an app id and admin signature.
        /// </summary>
        void Init(string sdkAppId, string adminsinge);
        /// <summary>
        /// 查询用户在线状态
        /// 也可以拉取其他用户的状态
        /// </summary>
        /// <param name="accounts">要查询的 UserID 列表</param>
        /// <param name="needDetail">[0 | 1]是否需要返回每种平台在线状态详情，默认为 0，用户当前有任一平台在线即为 Online</param>
        /// <returns></returns>
        Task<TimResetApiResultInfo<TimUserStatus[]>> Querystate(string[] accounts, int needDetail = 0);
        /// <summary>
        /// IM管理员账号
        /// </summary>
        string AdminUserId { get; }
    }
}
