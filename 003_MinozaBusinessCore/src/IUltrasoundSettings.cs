namespace Minoza.BusinessCore
{
    using BaseUtil.Net.Value;
    using Minoza.Model.Filter;
    using Minoza.Model.UltrasoundTechnology;

    /// <summary>
    /// Pulser and receiver settings shared by every group type; each bounded or choice value
    /// carries its own allowed range or allowed options.
    /// </summary>
    public interface IUltrasoundSettings
    {
        IBoundedValue<double> WedgeDelay { get; }

        IBoundedValue<double> PulserFrequency { get; }

        IBoundedValue<double> RejectionLevel { get; }

        IObservableValue<bool> IsVideoFilterEnabled { get; }

        IChoiceValue<uint> AveragingFactor { get; }

        IChoiceValue<AscanExtraRangeType> AScanExtraRange { get; }

        IChoiceValue<TransceiverMode> TransceiverMode { get; }

        IChoiceValue<RectificationType> RectificationType { get; }

        IChoiceValue<FilterInfo> Filter { get; }

        /// <summary>
        /// Settable here, while InterpolationFactor is read-only and set inside the group.
        /// </summary>
        bool InterpolationEnabled { get; set; }

        uint InterpolationFactor { get; }

        IChoiceValue<PulseWidthType> PulseWidthType { get; }

        /// <summary>
        /// Retrieve the Compatible Start of the given ascan extra range type
        /// </summary>
        /// <param name="type">The given ascan extra range type</param>
        /// <returns>The Compatible Start of the given ascan extra range type</returns>
        Limits GetCompatibleStart(AscanExtraRangeType type);

        /// <summary>
        /// Retrieve the Compatible Range of the given ascan extra range type
        /// </summary>
        /// <param name="type">The given ascan extra range type</param>
        /// <returns>The Compatible Range of the given ascan extra range type</returns>
        Limits GetCompatibleRange(AscanExtraRangeType type);
    }

    /// <summary>
    /// Plain value pair returned by GetCompatibleStart and GetCompatibleRange; nothing in this type
    /// stops Minimum from being greater than Maximum.
    /// </summary>
    public struct Limits
    {
        public double Minimum;

        public double Maximum;
    }

    public enum UltrasoundUnitType
    {
        Time = 0,

        Distance = 1
    }

    public enum Technology
    {
        ConventionalUltrasound,
        PhasedArrayUltrasound,
        FullMatrixCaptureUltrasound
    }

    /// <summary>
    /// Each value names the axis a position is corrected onto, ranging from raw sound path up to
    /// volume coordinates.
    /// </summary>
    public enum UltrasoundPositionCorrectionType
    {
        None,

        SoundPathTime,

        HalfPathDistance,

        AngleCorrectedDepth,

        AngleCorrectedSurface,

        VolumeDepth,

        VolumeScan,

        VolumeIndex
    }

    /// <summary>
    /// Position correction levels for 2D ultrasound views
    /// </summary>
    public enum UltrasoundPositionCorrectionLevel
    {
        SoundPath,

        AngleCorrected,

        VolumeCorrected
    }

    public enum TransceiverMode
    {
        /// <summary>
        /// Explicit zero makes PulseEcho the default value of the enum.
        /// </summary>
        PulseEcho = 0,

        PitchCatch,

        ThroughTransmission,
    }

    public enum SumGainMode
    {
        Custom = 0,

        Auto,
    }

    public enum UltrasoundCorrectionType
    {
        TrueDepth,

        HalfPath,

        FullPath
    }

    /// <summary>
    /// Enumeration to specify rectification
    /// </summary>
    public enum RectificationType
    {
        NoRectification = 0,

        PositiveHalfWave = 1,

        NegativeHalfWave = 2,

        Absolute = 3
    }

    /// <summary>
    /// Sampling Strategy
    /// </summary>
    public enum SamplingStrategy
    {
        Decimation = 0,

        Compression
    }
}
