/*
 * Two screen-share control states: All is zero and Min is one.
 */
using MicroLecturerLive.Models.Converter;
using System.ComponentModel;

namespace MicroLecturerLive.Models.Enums
{
    public enum LiveScrCtrlType
    {
        [Description("展开显示")]
        LiveScrCtrlAll,
        [Description("收缩显示")]
        LiveScrCtrlMin
    }
}
