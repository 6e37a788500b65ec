/*
 * Extends the calibration state with setters for the time-corrected gain and distance attenuation
 * correction flags.
 */
namespace Minoza.BusinessCore.Calibration
{
    public interface IInternalCalibrationState : ICalibrationState
    {
        void SetTimeCorrectedGainCalibrated(bool isCalibrated);

        void SetDistanceAttenuationCorrectionCalibrated(bool isCalibrated);
    }
}
