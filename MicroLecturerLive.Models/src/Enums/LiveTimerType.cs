/*
 * Two timer kinds: before the live starts (0) and while it runs (1).
 */
using MicroLecturerLive.Models.Converter;
using System.ComponentModel;

namespace MicroLecturerLive.Models.Enums
{
    public enum LiveTimerType
    {
        [Description("未开始定时器")]
        TimerTypeLivingBefore,
        [Description("进行中定时器")]
        TimerTypeLiving
    }
}
