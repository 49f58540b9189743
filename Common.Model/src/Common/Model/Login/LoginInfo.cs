/*
 * Keeps the current login session in a single Param value and turns changes to it into events:
 * assigning a value when none was held raises Logined, and assigning null when a value was held
 * raises Logouted, with each subscriber started in its own Task.Run. IsLogin and the user id, IM
 * id and name getters all read from Param and its UserInfo, and return an empty string when either
 * is null. ExitLogin only forwards to the ExitLogined callback while logged in and does not clear
 * Param itself. The remaining classes are Newtonsoft.Json shapes of the login response: token and
 * expiry, user details, the organization list and the default organization.
 */
using System;
using System.Threading.Tasks;

namespace Common.Model.Login
{
    /// <summary>
    /// 登录部分接口
    /// </summary>
    public class LoginInfo : IGetIMId
    {
        /// <summary>
        /// Backing field for Param, where null means logged out; the setter compares against it to
        /// tell a real transition from a plain replacement.
        /// </summary>
        private LoginResultParam _param;

        /// <summary>
        /// 登录事件
        /// </summary>
        public event Action<LoginInfo> Logined;

        /// <summary>
        /// 退出登录
        /// </summary>
        public event Action Logouted;

        /// <summary>
        /// 退出登录
        /// </summary>
        public Action<bool> ExitLogined { get; set; }

        /// <summary>
        /// 是否已登录
        /// </summary>
        public bool IsLogin
        {
            get
            {
                // Login state is derived only from Param being non-null; Token and Expires are not
                // checked here.
                return Param != null;
            }
        }

        /// <summary>
        /// 获取当前登录状态
        /// </summary>
        public LoginResultParam Param
        {
            get
            {
                return this._param;
            }
            set
            {
                // The previous value is captured before overwriting so the branches below can see
                // which transition happened.
                var old = _param;
                this._param = value;

                // Only two transitions raise events: null to a value raises Logined, and a value
                // to null raises Logouted. Null to null, or one value replaced by another (for
                // example a refreshed session), raises nothing.
                if (value == null)
                {
                    // Requiring a previous session means clearing an already empty Param twice
                    // does not raise Logouted twice.
                    if (old != null)
                    {
                        // Each handler runs on a thread-pool thread without waiting, so handlers
                        // must marshal to the UI thread themselves.
                        foreach (Action handler in Logouted?.GetInvocationList() ?? new Delegate[0])
                        {
                            Task.Run(handler);
                        }
                    }
                }
                else
                {
                    bool isLogined = old == null;
                    if (isLogined)
                    {
                        // Walking GetInvocationList starts each subscriber in its own task, so an
                        // exception in one handler lands in its task and neither stops the others
                        // nor reaches the setter. With no subscribers, the empty array makes the
                        // loop a no-op.
                        foreach (Action<LoginInfo> handler in Logined?.GetInvocationList() ?? new Delegate[0])
                        {
                            // Each handler receives this instance rather than a snapshot, so by
                            // the time it runs Param may already have changed again.
                            Task.Run(() => handler(this));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This class neither reads nor writes LoginJson, and it has no link to Param.
        /// </summary>
        public string LoginJson { get; set; }

        /// <summary>
        /// 获取当前用户id
        /// </summary>
        /// <returns>当前用户id</returns>
        public string GetId()
        {
            // Both guards make the getter return an empty string instead of throwing when logged
            // out or when the response had no userInfoVo object.
            if (this.Param == null) return "";
            if (this.Param.UserInfo == null) return "";

            return this.Param.UserInfo.Id;
        }

        /// <summary>
        /// 获取当前im id
        /// </summary>
        public string GetIMId()
        {
            // This implements IGetIMId. The IM id comes from the JSON field timUserId and uses the
            // same empty-string fallback as GetId.
            if (this.Param == null) return "";
            if (this.Param.UserInfo == null) return "";

            return this.Param.UserInfo.ImId;
        }

        /// <summary>
        /// 获取当前用户名称
        /// </summary>
        public string GetUserName()
        {
            // Callers showing the name get an empty string rather than null when there is no
            // session or user info.
            if (this.Param == null) return "";
            if (this.Param.UserInfo == null) return "";

            return this.Param.UserInfo.Name;
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        /// <param name="isExitHint">是否提示退出登录，当点击退出按钮时，进入swichPanel中过滤多次请求登录的标识</param>
        public void ExitLogin(bool isExitHint)
        {
            // When not logged in, the method returns before the callback, so ExitLogined never
            // fires without a session.
            if (this.IsLogin == false) return;

            // The hint flag is passed through unchanged. Param stays set here, so Logouted fires
            // only when something later assigns null to Param.
            ExitLogined?.Invoke(isExitHint);
        }
    }

    /// <summary>
    /// 改变用户参数结果
    /// </summary>
    public class LoginResultParam : LoginToken
    {
        /// <summary>
        /// 默认组织
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("defaultOrg")]
        public UserOrgInfo DefaultOrg { get; set; }
        /// <summary>
        /// 全部组织列表
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("orgList")]
        public System.Collections.Generic.IList<UserOrgInfo> OrgList { get; set; }
        /// <summary>
        /// 用户信息
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("userInfoVo")]
        public UserInfo UserInfo { get; set; }
    }

    /// <summary>
    /// 登录验证结果
    /// </summary>
    public class LoginToken
    {
        /// <summary>
        /// 身份验证令牌
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("token")]
        public string Token { get; set; }
        /// <summary>
        /// 令牌超时时间
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("expires")]
        public long Expires { get; set; }
    }

    /// <summary>
    /// 用户信息
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 是否需求完善
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("needPerfect")]
        public string NeedPerfect { get; set; }
        /// <summary>
        /// 用户身份集合
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("idEntityList")]
        public System.Collections.Generic.List<int> IdEntityList { get; set; }
        /// <summary>
        /// 身份
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("identitys")]
        public string Identitys { get; set; }
        /// <summary>
        /// 用户头像
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("imagePath")]
        public string ImagePath { get; set; }
        /// <summary>
        /// 名字
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("name")]
        public string Name { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("nickName")]
        public string NickName { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        public string Id { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("phoneNumber")]
        public string PhoneNumber { get; set; }
        /// <summary>
        /// 注册来源
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("fromCode")]
        public string FromCode { get; set; }
        /// <summary>
        /// IM用户id
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("timUserId")]
        public string ImId { get; set; }
        /// <summary>
        /// 工作学校
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("workAddress")]
        public string WorkAddress { get; set; }
    }

    /// <summary>
    /// 用户组织信息
    /// </summary>
    public class UserOrgInfo
    {
        /// <summary>
        /// 组织id
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        public string Id { get; set; }
        /// <summary>
        /// 组织名称
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("orgName")]
        public string OrgName { get; set; }
        /// <summary>
        /// 组织域名
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("orgDomain")]
        public string OrgDomain { get; set; }
        /// <summary>
        /// 自定义域名
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("diyDomain")]
        public string DiyDomain { get; set; }
        /// <summary>
        /// 组织第三方名称
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("thirdName")]
        public string ThirdName { get; set; }
        /// <summary>
        /// 注册来源
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("fromCode")]
        public string FromCode { get; set; }
        /// <summary>
        /// 身份
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("identity")]
        public int? Identity { get; set; }
        /// <summary>
        /// 用户身份集合
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("idEntityList")]
        public System.Collections.Generic.IList<int> IdEntityList { get; set; }
        /// <summary>
        /// 合作方标识
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("businessPartyCode")]
        public string BusinessPartyCode { get; set; }

        /// <summary>
        /// 是否来自云教育
        /// </summary>
        public bool IsDrareren => FromCode == "01";
    }
}
