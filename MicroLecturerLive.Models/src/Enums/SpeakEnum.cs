/*
 * A user's speaking state, 0 to 4: none, applied, speaking, application timed out, or not allowed
 * to apply. NoSpeak is the default.
 */
using MicroLecturerLive.Models.Converter;
using System.ComponentModel;

namespace MicroLecturerLive.Models.Enums
{
    public enum SpeakEnum
    {
        [Description("没发言")]
        NoSpeak,
        [Description("申请发言")]
        ApplySpeak,
        [Description("正在发言")]
        InSpeak,
        [Description("申请发言超时")]
        OverApplySpeak,
        [Description("禁止申请发言")]
        NotAllowApplySpeak
    }
}
