/*
 * Share panel states numbered 0 to 3. LiveShowExpand is zero, so an unset value reads as expanded.
 */
using MicroLecturerLive.Models.Converter;
using System.ComponentModel;

namespace MicroLecturerLive.Models.Enums
{
    public enum LiveShowType
    {
        [Description("展开显示")]
        LiveShowExpand,
        [Description("收缩显示")]
        LiveShowCollap,
        [Description("隐藏")]
        LiveShowHide,
        [Description("未分享")]
        LiveShowNormal
    }
}
