/*
 * Declares enumerations in the BusinessSetupHistory.V1_0R16.Setup.Enums namespace. Apart from
 * AlarmAmplitudeLimitType, each has the same name and the same members in the same order as one in
 * BusinessSetupHistory.V1_0R15.Setup.Enums. Because the namespaces differ, same-named enums are
 * distinct types. Moving a value between the two sets needs a cast, which relies on matching
 * positions, or a conversion by name.
 */
using SetupHistoryConverter;
using System;

namespace BusinessSetupHistory.V1_0R16.Setup.Enums
{
    /// <summary>
    /// Minimum is 0 and Maximum is 1, the same layout as AlarmThicknessLimitType, but the two are
    /// distinct types.
    /// </summary>
    public enum AlarmAmplitudeLimitType
    {
        Minimum,
        Maximum
    }

    public enum AlarmGateSignalState
    {
        Signaled,
        NotSignaled
    }

    public enum AlarmOperator
    {
        And,
        Or
    }

    public enum AlarmThicknessLimitType
    {
        Minimum,
        Maximum
    }

    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }

    /// <summary>
    /// TotalFocusingMethod is again 6, matching the other namespace's BeamFormationType, so numeric
    /// casts between them line up only while both keep this order.
    /// </summary>
    public enum BeamFormationType
    {
        Custom,
        Conventional,
        Linear,
        LinearAtZero,
        Sectorial,
        Compound,
        TotalFocusingMethod
    }

    public enum CounterboreType
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum DataStorageType
    {
        All,
        CScan
    };

    public enum DirectionMode
    {
        Bidirectional,
        UnidirectionalContinuous,
        UnidirectionalFixedPolarity
    }

    public enum EncoderAxis
    {
        Scan,
        Index,
    }

    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker,
    }

    public enum FilterType
    {
        None,
        LowPass,
        BandPass,
        HighPass
    }

    public enum FocusingDepthType
    {
        TrueDepthFocusing,
        HalfPathFocusing,
    }

    public enum GateConfigurationType
    {
        SoundPath,
        TrueDepth,
    }

    public enum GateEventType
    {
        Crossing,
        Peak
    };

    public enum GatePeakType
    {
        Highest,
        First
    }

    public enum GateSignalPolarity
    {
        Absolute,
        Positive,
        Negative
    }

    public enum InspectionTechnique
    {
        Standard,
        TimeOfFlightDiffraction,
    }
}
