/*
 * Public or private, numbered from 1; zero matches neither.
 */
#pragma warning disable CS1591

namespace MicroLecturerLive.Models.Enums
{
    public enum LiveWay
    {
        Public = 1,
        Private = 2
    }
}
