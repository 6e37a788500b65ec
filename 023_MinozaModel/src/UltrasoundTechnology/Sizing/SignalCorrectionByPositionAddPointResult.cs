/*
 * Immutable outcome of adding a point to a signal correction: a result code plus an optional
 * exception, which is null unless the caller passes one. Because Success is the first enum member,
 * default(SignalCorrectionByPositionAddPointResult) reads as Success with no error.
 */
namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    public readonly struct SignalCorrectionByPositionAddPointResult
    {
        public SignalCorrectionByPositionAddPointResult(ResultType type, System.Exception lastError = null)
        {
            Type = type;
            LastError = lastError;
        }

        public ResultType Type { get; }
        public System.Exception LastError { get; }

        public enum ResultType
        {
            Success,
            AddPointNotAvailable,
            ResultOutOfRange,
            ResultConflictingPosition,
            ResultInvalidSlope,
            InvalidCalibration,
            CannotAddBeforeFirstPoint,
            MaximumPointCountReached,
            AmplitudeLessThanMinimum,
            AmplitudeGreaterThanMaximum,
            SignalTooLow,
            SignalTooHigh,
            ResultGainTooHigh,
            ResultGainTooLow
        }
    }
}
