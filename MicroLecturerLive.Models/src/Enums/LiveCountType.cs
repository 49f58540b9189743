/*
 * Four audience counts, numbered 0 to 3 in declaration order, each with a Chinese Description
 * label.
 */
using MicroLecturerLive.Models.Converter;
using System.ComponentModel;

namespace MicroLecturerLive.Models.Enums
{
    public enum LiveCountType
    {
        [Description("总人数")]
        LiveCountTotal,
        [Description("在线人数")]
        LiveCountLine,
        [Description("加入人数")]
        LiveCountJoin,
        [Description("未加入人数")]
        LiveCountNotJoin
    }
}
