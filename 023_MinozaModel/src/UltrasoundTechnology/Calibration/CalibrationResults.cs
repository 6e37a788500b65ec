namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Mutable struct. An unset value reports Valid with a null LastError, since Valid is the zero
    /// enum value.
    /// </summary>
    public struct CalibrationResults
    {
        public ResultType Type { get; set; }
        public System.Exception LastError { get; set; }

        /// <summary>
        /// Same-named members do not share numeric values with
        /// VelocityCalibrationResult.ResultType: InvalidComputedVelocity is 6 here and 5 there.
        /// Convert by name, not by cast.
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
            /// Not all grab points were updated. Either the gates have not received a second echo or they are not available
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
            /// The calculated delay has a value less than zero or MaxDelay. This is an algorithm issue. 
            /// </summary>
            InvalidComputedDelay,
            /// <summary>
            /// The calculated velocity has a value outside of its bounds. This is an algorithm issue. 
            /// </summary>
            InvalidComputedVelocity
        }
    }
}
