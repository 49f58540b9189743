using System.ComponentModel;

namespace Common.IM.Enums
{
    /// <summary>
    /// 平台枚举值
    /// </summary>
    public enum PlatformType
    {
        /// <summary>
        /// restapi调用
        /// </summary>
        [Description("RESTAPI")]
        RestApi = 0,

        /// <summary>
        /// web端调用
        /// </summary>
        [Description("Web")]
        Web = 1,

        /// <summary>
        /// 安卓端调用
        /// </summary>
        [Description("Android")]
        Android = 2,

        /// <summary>
        /// ios端调用
        /// </summary>
        [Description("iOS")]
        Ios = 3,

        /// <summary>
        /// win平台调用
        /// </summary>
        [Description("Windows")]
        Windows = 4,

        /// <summary>
        /// MACos调用
        /// </summary>
        [Description("Mac")]
        Mac = 5,

        /// <summary>
        /// 未知
        /// </summary>
        [Description("Unkown")]
        Unknown = 6
    }
}
