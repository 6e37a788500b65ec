using Minoza.BusinessCore.Data;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Grabs a envelope from hardware.
    /// </summary>
    public interface ICalibrationEnvelopeGrabber
    {
        /// <summary>
        /// Grabs the specified maximum duration.
        /// </summary>
        ICScanDataCollectionByContext GrabEnvelope();

        /// <summary>
        /// Grabs the specified maximum duration.
        /// </summary>
        ICScanDataCollectionByContext GrabSecondEnvelope();

        /// <summary>
        /// Blocks until the second envelope data is available to GrabSecondEnvelope.
        /// </summary>
        void WaitForSecondEnvelopeData();
    }
}
