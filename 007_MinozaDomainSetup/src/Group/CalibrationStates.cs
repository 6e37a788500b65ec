/*
 * Groups seven CalibrationStatus entries, one per calibration kind, among them sensitivity,
 * velocity, wedge delay and tcg; each is a reference and stays null until assigned.
 */
namespace Minoza.Domain.Setup.Group
{
    public class CalibrationStates
    {
        public CalibrationStatus sensitivityCalibration { get; set; }
        public CalibrationStatus tcgCalibration { get; set; }
        public CalibrationStatus velocityCalibration { get; set; }
        public CalibrationStatus wedgeDelayCalibration { get; set; }
        public CalibrationStatus dacCalibration { get; set; }
        public CalibrationStatus dgsCalibration { get; set; }
        public CalibrationStatus tofdWedgeDelayCalibration { get; set; }
    }
}
