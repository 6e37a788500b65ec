using BaseUtil.Net.Unit;
using UltrasoundFoundation;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Ultrasound type information
    /// </summary>
    internal struct UltrasoundTypeInformation
    {
        /// <summary>
        /// Unit type to be used for position correction
        /// </summary>
        public UnitType unitType;

        /// <summary>
        /// path mode to be used for position correction
        /// </summary>
        public PathCorrectionType pathCorrection;

        /// <summary>
        /// angle mode to be used for position correction
        /// </summary>
        public AngleCorrectionType angleCorrection;
    }
}
