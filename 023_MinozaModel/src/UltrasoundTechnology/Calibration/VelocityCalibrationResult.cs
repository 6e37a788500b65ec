namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Mutable struct. An unset value reads as Valid with a null LastError, since Valid is the zero
    /// enum value.
    /// </summary>
    public struct VelocityCalibrationResult
    {
        public ResultType Type { get; set; }
        public System.Exception LastError { get; set; }

        /// <summary>
        /// Numbering differs from CalibrationResults.ResultType after TargetPositionsAreTheSame, so
        /// do not cast between them.
        /// </summary>
        public enum ResultType
        {
            /// <summary>
            /// The result was successfully retrieved, everything is Ok
            /// </summary>
            Valid,
            /// <summary>
            /// At least one grabbed position is out of the current view range
            /// </summary>
            InvalidGatePositionGrabbed,
            /// <summary>
            /// Not all grabbing points were updated. Either the gates have not received a second echo or they are not available
            /// </summary>
            NotAllGatePositionGrabbed,
            /// <summary>
            /// Two or more grab points have the same position. This is most likely an error in the grab mechanism.
            /// </summary>
            GrabbedPositionsAreTheSame,
            /// <summary>
            /// Two or more target points have the same position. This is an user input error.
            /// </summary>
            TargetPositionsAreTheSame,
            /// <summary>
            /// The calculated velocity has a value outside of its bounds. This is an algorithm issue. 
            /// </summary>
            InvalidComputedVelocity
        }
    }
}
