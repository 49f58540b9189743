/*
 * Normal is zero and has no Description attribute. The other five members carry Chinese labels.
 */
using MicroLecturerLive.Models.Converter;
using System.ComponentModel;

namespace MicroLecturerLive.Models.Enums
{
    public enum ConversationModelEnum
    {
        Normal,
        [Description("视频")]
        Video,
        [Description("音视频")]
        VideoAndVoice,
        [Description("语音")]
        Voice,
        [Description("屏幕分享")]
        VideoStreamTypeSub,
        [Description("没有设备")]
        NoDevice
    }
}
