using BaseUtil.Net.Unit;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// This type represent common setting for all ultrasonic technique data
    /// </summary>
    public struct UltrasoundConfigurationType
    {
        /// <summary>
        /// Value type, so assigning a configuration copies these three fields; a default instance
        /// holds each type's default value.
        /// </summary>
        public UnitType UnitType;
        public PathCorrectionType PathCorrection;
        public AngleCorrectionType AngleCorrection;
    }
}
