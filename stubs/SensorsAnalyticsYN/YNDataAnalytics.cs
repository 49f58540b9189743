// Stand-in for the SensorsAnalyticsYN analytics SDK (an outside analytics service, not served by a
// package registry). The calls the program makes take their arguments and keep nothing; nothing is
// sent anywhere.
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
    /// 统计对象：程序注册的用户、机构、启动方式与超级属性只被接收，不保存也不发送
    /// </summary>
    public class YNDataAnalytics
    {
        public void RegisterUserId(string userId) { }

        public void RegisterOrgCode(string orgCodes, string orgNames) { }

        public void RegisterRunType(bool isAutoRun) { }

        public void RegisterSuperPropperties(Dictionary<string, object> properties) { }
    }

    public static class YNDataAnalyticsManager
    {
        public static YNDataAnalytics GetYNDataAnalytics(Func<object, string> serializer, ProductLine productLine, string productCode, string proVersionCode)
        {
            return new YNDataAnalytics();
        }
    }

    public static class YNDataAnalyticsLocator
    {
        public static YNDataAnalytics Current { get; private set; }

        public static void SetCurrent(YNDataAnalytics analytics) => Current = analytics;
    }
}
