namespace Minoza.BusinessCore.Calibration
{
    /// <summary>State of the time correction gain (TCG) add point.</summary>
    public enum TimeCorrectedGainAddPointStatus
    {
        /// <summary>Point added with no error.</summary>
        NoError = 0,

        /// <summary>Can't add point because TCG already contains maximum number of points (defined in <typeparamref name="IValidator.TimeCorrectedGain"/>).</summary>
        MaximumPointCountReached = 1,

        /// <summary>Can't add point because amplitude is inferior to minimum (defined in <typeparamref name="IValidator.TimeCorrectedGain"/>).</summary>
        AmplitudeLessThanMinimum = 2,

        /// <summary>Can't add point because amplitude is superior to maximum (defined in <typeparamref name="IValidator.TimeCorrectedGain"/>).</summary>
        AmplitudeGreaterThanMaximum = 3,

        /// <summary>Can't add point because it comes before first point in TCG.</summary>
        CannotAddPointBeforeFirst = 4,

        /// <summary>Can't add point because signal is too low.</summary>
        SignalTooLow = 5,

        /// <summary>Can't add point because signal is too high</summary>
        SignalTooHigh = 6,

        /// <summary>Can't add point because the resulting gain is higher the the defined gain range</summary>
        ResultGainTooHigh = 7,

        /// <summary>Can't add point because the resulting gain is lower the the defined gain range</summary>
        ResultGainTooLow = 8,

        /// <summary>Can't add point because slop between points is too high</summary>
        ResultInvalidSlop = 9,
    }
}
