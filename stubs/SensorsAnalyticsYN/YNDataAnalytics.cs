// Stand-in for the SensorsAnalyticsYN analytics SDK (an outside analytics service, not served by a
// package registry). It only keeps what the program registers; nothing is sent anywhere.
using System;
using System.Collections.Generic;

namespace SensorsAnalyticsYN
{
    /// <summary>
    /// 产品线
    /// </summary>
    public enum ProductLine
    {
        巡课宝_探针端
    }

    /// <summary>
    /// 统计对象：保存注册的用户、机构、启动方式与超级属性
    /// </summary>
    public class YNDataAnalytics
    {
        public Func<object, string> Serializer { get; }
        public ProductLine ProductLine { get; }
        public string ProductCode { get; }
        public string ProVersionCode { get; }
        public string UserId { get; private set; }
        public string OrgCodes { get; private set; }
        public string OrgNames { get; private set; }
        public bool IsAutoRun { get; private set; }
        public Dictionary<string, object> SuperProperties { get; } = new Dictionary<string, object>();

        public YNDataAnalytics(Func<object, string> serializer, ProductLine productLine, string productCode, string proVersionCode)
        {
            Serializer = serializer;
            ProductLine = productLine;
            ProductCode = productCode;
            ProVersionCode = proVersionCode;
        }

        public void RegisterUserId(string userId) => UserId = userId;

        public void RegisterOrgCode(string orgCodes, string orgNames)
        {
            OrgCodes = orgCodes;
            OrgNames = orgNames;
        }

        public void RegisterRunType(bool isAutoRun) => IsAutoRun = isAutoRun;

        public void RegisterSuperPropperties(Dictionary<string, object> properties)
        {
            foreach (var item in properties)
            {
                SuperProperties[item.Key] = item.Value;
            }
        }
    }

    public static class YNDataAnalyticsManager
    {
        public static YNDataAnalytics GetYNDataAnalytics(Func<object, string> serializer, ProductLine productLine, string productCode, string proVersionCode)
        {
            return new YNDataAnalytics(serializer, productLine, productCode, proVersionCode);
        }
    }

    public static class YNDataAnalyticsLocator
    {
        public static YNDataAnalytics Current { get; private set; }

        public static void SetCurrent(YNDataAnalytics analytics) => Current = analytics;
    }
}
