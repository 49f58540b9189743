/*
 * Invite is zero, so an unset AddUserType reads as Invite.
 */
#pragma warning disable CS1591

namespace MicroLecturerLive.Models.Enums
{
    public enum AddUserType
    {
        Invite = 0,
        Follow = 1
    };
}
