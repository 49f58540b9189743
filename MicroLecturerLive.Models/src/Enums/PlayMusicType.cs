/*
 * Music modes numbered 1 to 7; First, Second and Third are 4, 5 and 6.
 */
namespace MicroLecturerLive.Models.Enums
{
    public enum PlayMusicType
    {
        TypeNoMusic = 1,
        TypeMusic = 2,
        TypeSystem = 3,
        TypeMusicFirst = 4,
        TypeMusicSecond = 5,
        TypeMusicThird = 6,
        TypeMusicSelf = 7
    }
}
