namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// This is a class, unlike the other results, so it can be null. A new instance reports Valid.
    /// </summary>
    public class WedgeDelayCalibrationResult
    {
        public ResultType Type { get; set; }
        public System.Exception LastError { get; set; }

        public enum ResultType
        {
            /// <summary>
            /// The result was successfully retrieved, everything is Ok
            /// </summary>
            Valid,
            /// <summary>
            /// The calculated delay has a value less than zero or MaxDelay. This is an algorithm issue. 
            /// </summary>
            InvalidComputedDelay,
            /// <summary>
            /// Not all calibration point were grabbed. 
            /// </summary>
            NotAllGatePositionGrabbed
        }
    }
}
