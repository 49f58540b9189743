/*
 * Starts at 1, so a zero value matches neither Create nor Invite.
 */
using MicroLecturerLive.Models.Converter;
#pragma warning disable CS1591

namespace MicroLecturerLive.Models.Enums
{
    /// <summary>
    /// 加入方式
    /// </summary>
    public enum LiveJoinWay
    {
        Create = 1,
        Invite = 2
    }
}
