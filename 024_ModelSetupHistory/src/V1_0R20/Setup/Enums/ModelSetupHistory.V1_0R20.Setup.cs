/*
 * Declares setup enumerations for identifiers, A-scan styles, axes, cursors, gates, encoder
 * presets, layouts and positions. ApplicationType, ModuleType and PlatformType carry explicit
 * hexadecimal values. The others number their members from zero in declaration order.
 */
namespace ModelSetupHistory.V1_0R20.Setup.Enums
{
    public enum ApplicationType
    {
        /// <summary>
        /// Unknown is 0, which an unassigned field holds by default.
        /// </summary>
        Unknown = 0,
        MXU = 0x00000015
    }

    public enum AscanAppearanceType
    {
        Hollow,
        Fill,
        Hollow2Colors,
        Fill2Colors,
    }

    public enum AscanGridColorType
    {
        Blue,
        Green,
        Red,
        Yellow,
        Black,
    }

    public enum AxisType
    {
        Amplitude,
        Ultrasound,
        Scan,
        Index,
        ContextRefractedAnglesAngle,
        VirtualProbeApperture,
        VolumetricDepth,
        VolumetricScan,
        VolumetricIndex
    }

    public enum BooleanOperator
    {
        And,
        Or,
    }

    public enum CursorMovingMode
    {
        Individual,
        Paired,
    }

    public enum CursorType
    {
        /// <summary>
        /// Reference is 0 here but 1 in PositionType, so convert between the two types by name
        /// rather than by casting the integer.
        /// </summary>
        Reference,
        Measure,
        Data,
    }

    public enum DataSourceType
    {
        Normal,
        Highest,
        Thinnest,
        AllLaws,
        APercentMax,
        MinimumThickness,
        MaximumThickness
    }

    public enum DigitalInputCommand
    {
        PresetEncoder1,
        PresetEncoder2,
        ToggleAcquisitionAnalysisState,
        EnableFiring,
        SaveData,
        ClearData,
    }

    public enum EncoderPresetId
    {
        /// <summary>
        /// Default is 0, VersaMOUSE is 16 and Weld_Rover is 17. Enum.Parse is case-sensitive by
        /// default and needs that exact spelling.
        /// </summary>
        Default,
        AxSEAM,
        Chain,
        Cobra,
        FlexoForm,
        Glider,
        HSMT_Compact,
        HSMT_Flex,
        HST_Lite,
        HST_X04,
        HydroFORM,
        MapROVER,
        MapScanner,
        Mini_Wheel,
        RollerFORM,
        SteerROVER,
        VersaMOUSE,
        Weld_Rover,
    }

    public enum GateEventType
    {
        Crossing,
        Peak,
    }

    public enum GateID
    {
        I,
        A,
        B,
    }

    public enum GatePeakType
    {
        /// <summary>
        /// Highest is 0 and is therefore the default.
        /// </summary>
        Highest,
        First,
    }

    public enum LayoutGroupMode
    {
        Single,
        Multiple,
    }

    public enum LayoutItemType
    {
        ScanArea,
        Splitter,
    }

    public enum LayoutScreenMode
    {
        NormalScreen,
        FullScreen
    }

    public enum LayoutType
    {
        /// <summary>
        /// Members are numbered from A at 0 to MultiAB at 30. Appending new members keeps the
        /// existing integers.
        /// </summary>
        A,
        B,
        C,
        R,
        S,
        AB,
        AC,
        AEnd,
        AR,
        AS,
        ABS,
        ACC,
        ACS,
        ABCS,
        ACRS,
        ASCalibrationEnvelope,
        TFMEnd,
        TFMTop,
        TFMSide,
        MultiAS,
        MultiABC,
        MultiABS,
        MultiACS,
        TFMSideEnd,
        TFMTopEnd,
        TFMTopSideEnd,
        MultiTFMEnd,
        MultiTFMTopEnd,
        MultiTFMSideEnd,
        TFMAEnd,
        MultiAB,
    }

    public enum LineStyle
    {
        Solid,
        Dashed,
    }

    public enum ModuleType
    {
        /// <summary>
        /// The values are explicit. Freedom_64x128 is declared before Freedom_UT yet holds the
        /// larger value, so value order differs from declaration order.
        /// </summary>
        Unknown = 0,
        PAG3_32x128 = 0x010012,
        PAG3_32x128PR = 0x010019,
        Freedom_32x128 = 0x010020,
        Freedom_16x128 = 0x010022,
        Freedom_16x64 = 0x010023,
        Freedom_64x128 = 0x010028,
        Freedom_UT = 0x010024
    }

    public enum OrientationType
    {
        Vertical,
        Horizontal,
    }

    public enum PlatformType
    {
        /// <summary>
        /// Unknown, at 0, is the default, and MX2 and MX3 are fixed values.
        /// </summary>
        Unknown = 0,
        MX2 = 0x04C,
        MX3 = 0x0A8
    }

    public enum PositionType
    {
        /// <summary>
        /// Measure is 0, Reference 1 and Data 2, by position.
        /// </summary>
        Measure,
        Reference,
        Data,
    }
}
