/*
 * Running is 1 and NoStart is 2, so the numbers do not follow declaration order. A zero value
 * matches no member.
 */
using System.ComponentModel;
using MicroLecturerLive.Models.Converter;
#pragma warning disable CS1591

namespace MicroLecturerLive.Models.Enums
{
    /// <summary>
    /// 直播状态枚举
    /// </summary>
    public enum LiveStatusEnum
    {
        [Description("未开始")]
        NoStart = 2,

        [Description("进行中")]
        Running = 1,

        [Description("控制台终止")]
        AppEnd = 3,

        [Description("已结束")]
        End = 4
    }
}
