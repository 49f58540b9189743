using Common.IM.Model;
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEntity.SysMsg;
using Common.Model.JsonBase;
using System.Threading.Tasks;

namespace Common.IM.IService
{
    /// <summary>
    /// IM后台相关接口
    /// </summary>
    public interface IIMService
    { /// <summary>
      /// 获取相关配置
      /// </summary>
      /// <returns></returns>
        Task<IMConfigInfo> GetConfigInfo();
        /// <summary>
        /// 获取实时通讯用户签名（用于web登陆IM服务器）
        /// </summary>
        /// <returns></returns>
        Task<string> GetUserSign(string userId);
        /// <summary>
        /// 获取消息通知分类
        /// </summary>
        /// <returns></returns>
        Task<IMSysClassifications[]> GetSysClassifications();
        /// <summary>
        /// 根据消息类型获取当前用户系统消息列表
        /// </summary>
        /// <param name="msgtype">消息类型</param>
        /// <param name="pageNumber">页码</param>
        /// <returns></returns>
        Task<PageInfo<IMSysMessage>> GetSysMessagesBy(string msgtype, int pageNumber);
        /// <summary>
        /// 根据消息类型设置消息设置已读
        /// </summary>
        /// <param name="msgtype">消息类型</param>
        /// <returns></returns>
        Task<JsonResponseResultBase<string>> SetSysMessagesReadedByType(string msgtype, string chanel = "IM");

    }
}
