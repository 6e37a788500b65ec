using Minoza.BusinessCore.FocalLaws;

namespace Minoza.BusinessCore.Calibration.Dac
{
    /// <summary>
    /// Lets calibration code mark the distance attenuation correction calibrated or not.
    /// </summary>
    public interface IDacCalibrationReporter
    {
        /// <summary>
        /// Even if the setting that will be applied on the group is the same as the one used for the calibration, calling
        /// the SetDistanceAttenuationCorrection with a calibration data will cause a ReferenceOutdated on this setting.
        /// This function is use to reset the state of the calibration to now make it invalid. <see cref="ICommonGroupConfigurator"/>
        /// </summary>
        void SetDistanceAttenuationCorrectionCalibrated(bool calibrated);
    }
}
