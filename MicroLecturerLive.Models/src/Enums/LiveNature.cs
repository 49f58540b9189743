/*
 * Free or charged, numbered from 1, so zero matches neither.
 */
#pragma warning disable CS1591

namespace MicroLecturerLive.Models.Enums
{
    public enum LiveNature
    {
        Free = 1,
        Charge = 2
    }
}
