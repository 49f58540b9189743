/*
 * Fetches IM configuration, per-user signatures, system message classifications and paged system
 * messages from a backend service, and marks system messages as read. Every method builds a
 * relative route string and passes it to the injected service client, which performs the Get or
 * Post. The getters unwrap the Result field of the JSON envelope. The two read-marking methods
 * return the envelope itself, so callers can inspect its status. The only shared state is that
 * client, set once in the constructor.
 */
using Common.IM.IService;
using Common.IM.Model;
using Common.IM.TIMEntity.SysMsg;
using Common.Log;
using Common.Model.JsonBase;
using Common.ServiceWeb;
using System;
using System.Threading.Tasks;

namespace Common.IM.Service
{
    /// <seealso cref="IIMService" />
    public class DefaultIMService : IIMService
    {
        private readonly AbstractServiceBase _serviceClient;


        /// <inheritdoc />
        public DefaultIMService(AbstractServiceBase serviceClient)
        {
            _serviceClient = serviceClient;
        }


        /// <summary>
        /// Gets the configuration information.
        /// </summary>
        /// <returns>Task&lt;IMConfigInfoResponse&gt;.</returns>
        public async Task<IMConfigInfo> GetConfigInfo()
        {
            var result = await _serviceClient.Get<JsonResponseResultBase<IMConfigInfo>>("tencent/config");
            // Only the payload is returned; the envelope's Status and Message are dropped, so
            // callers see just Result.
            return result.Result;
        }

        /// <summary>
        /// Getssignatures the specified user identifier.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        public async Task<string> GetUserSign(string userId)
        {
            // The user id becomes a path segment, e.g. userId "u1" gives tencent/signature/u1.
            string router = $"tencent/signature/{userId}";
            var result = await _serviceClient.Get<JsonResponseResultBase<string>>(router);
            return result.Result;
        }

        /// <summary>
        /// Gets the system classifications.
        /// </summary>
        /// <returns>Task&lt;IMSysClassifications[]&gt;.</returns>
        public async Task<IMSysClassifications[]> GetSysClassifications()
        {
            var router = "messages/classifications/IM";
            var result = await _serviceClient.Get<JsonResponseResultBase<IMSysClassifications[]>>(router);
            return result.Result;
        }

        /// <summary>
        /// 获取指定条件的系统消息列表.
        /// </summary>
        /// <param name="msgtype">The msgtype.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <returns>Task&lt;JsonResponseResultBase&lt;PageInfo&lt;IMSysMessage&gt;&gt;&gt;.</returns>
        public async Task<PageInfo<IMSysMessage>> GetSysMessagesBy(string msgtype, int pageNumber)
        {
            // Page size is fixed at 10 in the route, e.g. msgtype "notice" and page 2 give
            // messages/IM/notice/2/10.
            var method = $"messages/IM/{msgtype}/{pageNumber}/10";
            var passResult = await _serviceClient.Get<JsonResponseResultBase<PageInfo<IMSysMessage>>>(method);
            // Result may be null, so the count is read with ?. and the log line is written rather
            // than throwing.
            ComLogHelper.Debug($"#69#GetSysMessagesBy #method={method},status={passResult.Status},msg={passResult.Message},nums={passResult.Result?.TotalElements}#");
            return passResult.Result;
        }


        /// <summary>
        /// Sets the system messages readed by sid.
        /// </summary>
        /// <param name="sid">The sid.</param>
        /// <returns>Task&lt;JsonResponseBase&gt;.</returns>
        public async Task<JsonResponseBase> SetSysMessagesReadedBy(string sid)
        {
            var router = $"messages/read/{sid}";
            // Posts with a route only and no body, returning the response envelope unchanged.
            return await _serviceClient.Post<JsonResponseBase>(router);
        }

        /// <summary>
        /// 批量设置指定类型系统消息已读.
        /// </summary>
        /// <param name="msgtype">The msgtype.</param>
        /// <param name="chanel">The chanel.</param>
        /// <returns>JsonResponseResultBase&lt;System.String&gt;.</returns>
        public Task<JsonResponseResultBase<string>> SetSysMessagesReadedByType(string msgtype, string chanel = "IM")
        {
            // The channel defaults to IM, the same segment GetSysMessagesBy puts in its route,
            // e.g. type "notice" gives messages/read/IM/notice.
            var router = $"messages/read/{chanel}/{msgtype}";
            return _serviceClient.Post<JsonResponseResultBase<string>>(router);

        }
    }
}
