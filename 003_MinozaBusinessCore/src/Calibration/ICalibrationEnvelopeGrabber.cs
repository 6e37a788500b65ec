namespace Minoza.BusinessCore.Calibration
{
    using Minoza.BusinessCore.Data;

    /// <summary>
    /// Interface that retrieves the calibration envelope
    /// </summary>
    public interface ICalibrationEnvelopeGrabber
    {
        /// <summary>
        /// Retrieve an envelope for all selected context using the preferred calibration source.
        /// </summary>
        /// <returns>Get a calibration envelope</returns>
        ICScanDataCollectionByContext GrabEnvelope();

        /// <summary>
        /// Gets the second envelope.
        /// </summary>
        /// <returns>Second envelope from UT unit</returns>
        ICScanDataCollectionByContext GrabSecondEnvelope();

        /// <summary>
        /// Waits for second envelope data.
        /// </summary>
        void WaitForSecondEnvelopeData();
    }
}
