/*
 * Timer commands: start, stop one, or stop all. TimerDealStart is zero, the default.
 */
using MicroLecturerLive.Models.Converter;
using System.ComponentModel;

namespace MicroLecturerLive.Models.Enums
{
    public enum LiveTimerDeal
    {
        [Description("启动")]
        TimerDealStart,
        [Description("关闭")]
        TimerDealStop,
        [Description("关闭所有")]
        TimerDealStopAll
    }
}
