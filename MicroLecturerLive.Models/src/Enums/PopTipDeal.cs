/*
 * TipDealNull is -1, so TipDealClose is zero and is the default result.
 */
using MicroLecturerLive.Models.Converter;

namespace MicroLecturerLive.Models.Enums
{
    public enum PopTipDeal
    {
        TipDealNull = -1,
        TipDealClose,
        TipDealOk,
        TipDealCancel,
        TipDealLeave,
        TipDealStop
    }
}
