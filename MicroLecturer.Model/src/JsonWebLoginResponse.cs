/*
 * Defines the shapes a login response is read into: a token with its expiry, the user's profile,
 * the organizations the user belongs to and the default one. Property names are lowercase camel
 * case as they stand. Fields typed object accept any kind of value.
 */
namespace MicroLecturer.Model
{

    /// <summary>
    /// 登录结果返回类
    /// </summary>
    public class JsonWebLoginResponse
    {
        public string token { get; set; }
        public int expires { get; set; }
        public JsonWjsUserinfovo userInfoVo { get; set; }
        /// <summary>
        /// Every entry in orgList has exactly the same fields as defaultOrg, even though the two
        /// use separate classes.
        /// </summary>
        public JsonWjsOrglist[] orgList { get; set; }
        public JsonWjsDefaultorg defaultOrg { get; set; }
    }

    /// <summary>
    /// 用户基本信息
    /// </summary>
    public class JsonWjsUserinfovo
    {
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Typed object, like identityNames and the thirdName, thirdUrl and fromCode fields below,
        /// so it takes a value of any type, and reading it needs a runtime type check.
        /// </summary>
        public object nickName { get; set; }
        public string imagePath { get; set; }
        public string identitys { get; set; }
        public object identityNames { get; set; }
        public int[] idEntityList { get; set; }
        public bool isAuth { get; set; }
        public string integral { get; set; }
        public string coupon { get; set; }
        public bool isSetInterest { get; set; }
        public bool isSetPhone { get; set; }
        public bool isThirdSource { get; set; }
        public bool needPerfect { get; set; }
    }

    /// <summary>
    /// 用户默认组织信息
    /// </summary>
    public class JsonWjsDefaultorg
    {
        public string id { get; set; }
        public string orgName { get; set; }
        public string orgDomain { get; set; }
        public string diyDomain { get; set; }
        /// <summary>
        /// 合作第三方集团名称
        /// </summary>
        public object thirdName { get; set; }
        public object thirdUrl { get; set; }
        public object fromCode { get; set; }
    }

    /// <summary>
    /// 用户组织列表信息
    /// </summary>
    public class JsonWjsOrglist
    {
        public string id { get; set; }
        public string orgName { get; set; }
        public string orgDomain { get; set; }
        public string diyDomain { get; set; }
        public object thirdName { get; set; }
        public object thirdUrl { get; set; }
        public object fromCode { get; set; }
    }

}
