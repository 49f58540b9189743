/*
 * TipClose is 1; the following members take 2, 3 and 4.
 */
using MicroLecturerLive.Models.Converter;

namespace MicroLecturerLive.Models.Enums
{
    public enum PopTipType
    {
        TipClose = 1,
        TipLive,
        TipUpload,
        TipOpenMic
    }
}
