using Common.CommonLibrary.Extensions;
using Common.IM.IService;
using Common.IM.Model;
using Common.IM.TIMEntity.UserProfile;
using Common.IM.Util;
using Common.ServiceWeb;
using System;
using System.Threading.Tasks;

namespace Common.IM.Service
{
    /// <summary>
    /// Class TimRestService.
    /// </summary>
    /// <seealso cref="ITimRestAPI" />
    public class TimRestService : ITimRestAPI
    {
        /// <summary>
        /// The admin token
        /// </summary>
        private string adminToken;

        /// <summary>
        /// The im address（appSettings 的 timRestAddress，未设置时为腾讯云地址）
        /// </summary>
        private readonly string IMAddress = System.Configuration.ConfigurationManager.AppSettings["timRestAddress"] ?? "https://console.tim.qq.com/";

        /// <summary>
        /// The admin identifier
        /// </summary>
        private readonly string adminId = "administrator";

        /// <summary>
        /// The application identifier
        /// </summary>
        private string appId = "YOUR_SDK_APP_ID";


        /// <summary>
        /// Initializes a new instance of the <see cref="TimRestService"/> class.
        /// </summary>
        public TimRestService()
        {
        }

        /// <summary>
        /// Gets the admin user identifier.
        /// </summary>
        /// <value>The admin user identifier.</value>
        public string AdminUserId => adminId;

        /// <summary>
        /// Initializes the specified sdk application identifier.
        /// </summary>
        /// <param name="sdkAppId">The SDK application identifier.</param>
        /// <param name="adminsinge">The adminsinge.</param>
        public void Init(string sdkAppId, string adminsinge)
        {
            // Init overwrites the placeholder app id, and a token supplied here means Querystate
            // will not generate one.
            appId = sdkAppId;
            adminToken = adminsinge;
        }

        /// <summary>
        /// Querystates the specified accounts.
        /// </summary>
        /// <param name="accounts">The accounts.</param>
        /// <param name="needDetail">The need detail.</param>
        /// <returns>Task&lt;TimResetApiResultInfo&lt;TimUserStatus[]&gt;&gt;.</returns>
        public async Task<TimResetApiResultInfo<TimUserStatus[]>> Querystate(string[] accounts, int needDetail = 0)
        {
            var method = "v4/openim/querystate";

            // The admin signature is generated once, on first use, and then cached in adminToken
            // for later calls.
            if (adminToken == null)
            {
                // This runs synchronously, because GetUserSign returns a completed task.
                adminToken = await GetUserSign(adminId);
            }

            // The keys To_Account and IsNeedDetail are the field names the query state endpoint
            // reads from the JSON body.
            var body = new System.Collections.Hashtable
            {
                { "To_Account", accounts },
                { "IsNeedDetail",needDetail}
            };

            var bodyJson = body.JsonSerializeObject();
            // GetRequestParams throws when appId is null or empty, so the request is never sent
            // without an app id.
            var requestParams = GetRequestParams();
            var result = await WebRequestHelper.PostJson(IMAddress, method, bodyJson, requestParams);
            return result.JsonDeserializeObject<TimResetApiResultInfo<TimUserStatus[]>>();
        }

        /// <summary>
        /// Getssignatures the specified user identifier.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        private Task<string> GetUserSign(string userId)
        {
            var api = new TLSSigAPIv2(int.Parse(appId), "YOUR_SECRET_KEY");
            // The signature lifetime is 15552000 seconds, which is 180 days (180 × 86400).
            return Task.FromResult(api.GenSig(userId, 15552000));
        }


        /// <summary>
        /// Gets the request parameters.
        /// </summary>
        /// <returns>HashTable.</returns>
        /// <exception cref="Exception">get user status failed! no init APPID</exception>
        private System.Collections.Hashtable GetRequestParams()
        {
            if (string.IsNullOrEmpty(appId))
            {
                throw new Exception("get user status failed! no init APPID");
            }

            // A new Random is made on each call; calls close together may be given the same seed.
            var rd = new Random();

            // These values go with the request as query parameters, alongside the JSON body.
            return new System.Collections.Hashtable
            {
                { "sdkappid", appId },
                { "identifier", adminId },
                { "usersig", adminToken},
                { "random", rd.Next(42949672) },
                { "contenttype", "json" }
            };
        }

    }
}
