/*
 * Outcome codes for encoder calibration: zero is success, and each nonzero value names a rejected
 * check.
 */
namespace Minoza.BusinessCore.Mechanical
{
    public enum EncoderCalibrateResultType
    {
        Success = 0,

        InvalidTraveledRawDistance = 1,
        InvalidExpectedDistance = 2,
        ResultingResolutionTooLow = 3,
        ResultingResolutionTooHigh = 4
    }
}
