/*
 * Three lesson kinds numbered from 1; zero matches no member.
 */
#pragma warning disable CS1591

namespace MicroLecturerLive.Models.Enums
{
    public enum LiveType
    {
        Live = 1,
        Like = 2,
        DoubleTeach = 3
    }
}
