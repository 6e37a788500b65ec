/*
 * Result codes for adding a time-corrected gain point: NoError, or a named reason tied to point
 * count, amplitude, position, signal level, resulting gain or slope.
 */
namespace Minoza.BusinessCore.Calibration
{
    
    public enum TimeCorrectedGainAddPointStatus
    {
        NoError,
        MaximumPointCountReached,
        AmplitudeLessThanMinimum,
        AmplitudeGreaterThanMaximum,
        CannotAddPointBeforeFirst,
        SignalTooLow,
        SignalTooHigh,
        ResultGainTooHigh,
        ResultGainTooLow,
        ResultInvalidSlop,
    }
}
