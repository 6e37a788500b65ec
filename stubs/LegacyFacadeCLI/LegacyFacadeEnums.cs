// Stand-in for the maker's native legacy programming facade (LegacyFacadeCLI.dll): the enums of
// its programming calls, nested in LegacyFacadeEnums as the callers name them.
namespace LegacyFacadeCLI
{
    public static class LegacyFacadeEnums
    {
        public enum ConnectorType
        {
            PhasedArray,
            Ultrasound
        }

        public enum GroupType
        {
            PhasedArray,
            Ultrasound
        }

        public enum ReceiverMode
        {
            PULSE_ECHO,
            PITCH_CATCH,
            WEDGE_DELAY
        }

        public enum ProbeMode
        {
            PROBE_MODE_PULSER_ONLY,
            PROBE_MODE_RECEIVER_ONLY
        }

        public enum ProbeType
        {
            COMPRESSION,
            DUAL_LAUNCH_RECEIVE,
            Array
        }

        public enum ProbeElementGeometry
        {
            UNDEFINED,
            LINE,
            RECTANGLE,
            SQUARE
        }

        public enum ProbeOrientation
        {
            BOTH_TO_THE_SAME_SIDE,
            BOTH_TO_THE_OPPOSITE_SIDE,
            Parallel,
            Perpendicular
        }

        public enum WaveType
        {
            LONGITUDINAL = 0,
            COMPRESSION,
            CREEPING,
            Shear
        }

        public enum BeamFormationType
        {
            FOCAL_TIME,
            FOCAL_LAW,
            LINEAR_COMBINATION,
            LINEAR_SWEEP,
            Linear,
            Sectorial,
            Compound
        }

        public enum UltrasoundDepthType
        {
            RefractedDepth
        }

        public enum UltrasoundMode
        {
        }

        public enum FilterType
        {
            SMOOTHING,
            LOW_PASS,
            HIGH_PASS,
            BAND_PASS
        }

        public enum Rectification
        {
            Radio_frequency,
            Positive,
            Negative,
            Absolute
        }

        public enum PulseWidthType
        {
            Automatic
        }

        public enum PointsQuantityMode
        {
            PQ_AUTOMATIC_MODE
        }

        public enum AScanSynchronizationType
        {
            MAIN_BANG,
            GATE
        }

        /// <summary>
        /// Same values as BusinessCore's AscanExtraRangeType.
        /// </summary>
        public enum AscanExtraRangeType
        {
            None = 0,
            Range_0_10 = 1,
            Range_5_5 = 2,
            Range_10_10 = 3
        }

        /// <summary>
        /// Its values are the gate ids.
        /// </summary>
        public enum Gate
        {
        }

        public enum GateGeometry
        {
            Off,
            Normal,
            AlarmOnly
        }

        /// <summary>
        /// The gate values equal the gate ids they synchronize on.
        /// </summary>
        public enum GateSynchronization
        {
            MainBang = 0,
            Gate1 = 1,
            Gate2 = 2,
            Gate3 = 3
        }

        public enum GateMeasurementMode
        {
            EDGE,
            PEAK
        }

        public enum GatePeakMode
        {
            ABSOLUTE_PEAK,
            EX_IF_PEAK
        }
    }
}
