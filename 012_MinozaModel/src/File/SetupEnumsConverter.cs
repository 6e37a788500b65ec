/*
 * Converts in both directions between the enums stored in setup files and the model's own enums,
 * with one Convert extension overload per direction. Calling value.Convert() therefore picks the
 * target from the static type of the value. Every overload ends in ConvertByName, which formats
 * the source member as text and parses that text into the target type. Only the AxisType pair
 * handles some members itself first, because those two names differ between the sides. Nothing is
 * cached, so each call formats and parses anew.
 */
using System;

namespace Minoza.Model.File
{
    /// <summary>
    /// Maps each enum of the model setup files to its model counterpart and back, member by
    /// member name (the setup values are persisted, so the numbers may differ). A member without
    /// counterpart throws ArgumentOutOfRangeException.
    /// </summary>
    internal static class SetupEnumsConverter
    {
        /// <summary>
        /// For example, Setup.Enums.AlarmConditionType.NotGateB yields the alarm member named
        /// NotGateB if there is one, and throws otherwise.
        /// </summary>
        public static Alarm.AlarmConditionType Convert(this Setup.Enums.AlarmConditionType value)
        {
            return ConvertByName<Setup.Enums.AlarmConditionType, Alarm.AlarmConditionType>(value);
        }

        /// <summary>
        /// In the reverse direction, a model member with no setup member of the same name throws
        /// rather than falling back to a default.
        /// </summary>
        public static Setup.Enums.AlarmConditionType Convert(this Alarm.AlarmConditionType value)
        {
            return ConvertByName<Alarm.AlarmConditionType, Setup.Enums.AlarmConditionType>(value);
        }

        /// <summary>
        /// None converts like any other member, so it needs a same-named member on the other side
        /// or the call throws.
        /// </summary>
        public static Alarm.AlarmDigitalOutputType Convert(this Setup.Enums.AlarmDigitalOutputType value)
        {
            return ConvertByName<Setup.Enums.AlarmDigitalOutputType, Alarm.AlarmDigitalOutputType>(value);
        }

        public static Setup.Enums.AlarmDigitalOutputType Convert(this Alarm.AlarmDigitalOutputType value)
        {
            return ConvertByName<Alarm.AlarmDigitalOutputType, Setup.Enums.AlarmDigitalOutputType>(value);
        }

        /// <summary>
        /// Unknown is matched by its name, like the rest, and not by its zero value.
        /// </summary>
        public static Version.ApplicationType Convert(this Setup.Enums.ApplicationType value)
        {
            return ConvertByName<Setup.Enums.ApplicationType, Version.ApplicationType>(value);
        }

        public static Setup.Enums.ApplicationType Convert(this Version.ApplicationType value)
        {
            return ConvertByName<Version.ApplicationType, Setup.Enums.ApplicationType>(value);
        }

        /// <summary>
        /// The two types have different names, but their members still pair by name, Fill2Colors to
        /// Fill2Colors and so on.
        /// </summary>
        public static Display.SignalAppearanceType Convert(this Setup.Enums.AscanAppearanceType value)
        {
            return ConvertByName<Setup.Enums.AscanAppearanceType, Display.SignalAppearanceType>(value);
        }

        public static Setup.Enums.AscanAppearanceType Convert(this Display.SignalAppearanceType value)
        {
            return ConvertByName<Display.SignalAppearanceType, Setup.Enums.AscanAppearanceType>(value);
        }

        /// <summary>
        /// Black, the last setup member, also goes by name, so its position in the model enum does
        /// not matter.
        /// </summary>
        public static Display.Colors.AscanGridColorType Convert(this Setup.Enums.AscanGridColorType value)
        {
            return ConvertByName<Setup.Enums.AscanGridColorType, Display.Colors.AscanGridColorType>(value);
        }

        public static Setup.Enums.AscanGridColorType Convert(this Display.Colors.AscanGridColorType value)
        {
            return ConvertByName<Display.Colors.AscanGridColorType, Setup.Enums.AscanGridColorType>(value);
        }

        /// <summary>
        /// The setup names the angle and VPA axes by their long names; the others match by name.
        /// </summary>
        public static Data.AxisType Convert(this Setup.Enums.AxisType value)
        {
            // These cases run before the by-name lookup, so ContextRefractedAnglesAngle and
            // VirtualProbeApperture never reach it.
            switch (value)
            {
                case Setup.Enums.AxisType.ContextRefractedAnglesAngle:
                    return Data.AxisType.Angle;
                case Setup.Enums.AxisType.VirtualProbeApperture:
                    return Data.AxisType.Vpa;
            }
            // Every other member, such as Scan or VolumetricDepth, converts by name.
            return ConvertByName<Setup.Enums.AxisType, Data.AxisType>(value);
        }

        public static Setup.Enums.AxisType Convert(this Data.AxisType value)
        {
            // Mirrors the switch above, so a round trip returns the starting member: Angle becomes
            // ContextRefractedAnglesAngle and converts back to Angle.
            switch (value)
            {
                case Data.AxisType.Angle:
                    return Setup.Enums.AxisType.ContextRefractedAnglesAngle;
                case Data.AxisType.Vpa:
                    return Setup.Enums.AxisType.VirtualProbeApperture;
            }
            // Every model axis other than Angle and Vpa needs a setup member of the same name, or
            // the call throws.
            return ConvertByName<Data.AxisType, Setup.Enums.AxisType>(value);
        }

        /// <summary>
        /// None is value 2 in the setup enum; matching by name keeps it None even if the model
        /// numbers it differently.
        /// </summary>
        public static Tool.BooleanOperator Convert(this Setup.Enums.BooleanOperator value)
        {
            return ConvertByName<Setup.Enums.BooleanOperator, Tool.BooleanOperator>(value);
        }

        public static Setup.Enums.BooleanOperator Convert(this Tool.BooleanOperator value)
        {
            return ConvertByName<Tool.BooleanOperator, Setup.Enums.BooleanOperator>(value);
        }

        /// <summary>
        /// Individual and Paired pair by name, so the same pairing holds in both directions.
        /// </summary>
        public static Data.CursorMovingMode Convert(this Setup.Enums.CursorMovingMode value)
        {
            return ConvertByName<Setup.Enums.CursorMovingMode, Data.CursorMovingMode>(value);
        }

        public static Setup.Enums.CursorMovingMode Convert(this Data.CursorMovingMode value)
        {
            return ConvertByName<Data.CursorMovingMode, Setup.Enums.CursorMovingMode>(value);
        }

        /// <summary>
        /// MinimumThickness and MaximumThickness convert only if the model enum spells them the
        /// same way.
        /// </summary>
        public static Data.DataSourceType Convert(this Setup.Enums.DataSourceType value)
        {
            return ConvertByName<Setup.Enums.DataSourceType, Data.DataSourceType>(value);
        }

        public static Setup.Enums.DataSourceType Convert(this Data.DataSourceType value)
        {
            return ConvertByName<Data.DataSourceType, Setup.Enums.DataSourceType>(value);
        }

        /// <summary>
        /// Each command, from PresetEncoder1 to ClearData, converts by name, so reordering either
        /// enum changes nothing here.
        /// </summary>
        public static DigitalInput.DigitalInputCommand Convert(this Setup.Enums.DigitalInputCommand value)
        {
            return ConvertByName<Setup.Enums.DigitalInputCommand, DigitalInput.DigitalInputCommand>(value);
        }

        public static Setup.Enums.DigitalInputCommand Convert(this DigitalInput.DigitalInputCommand value)
        {
            return ConvertByName<DigitalInput.DigitalInputCommand, Setup.Enums.DigitalInputCommand>(value);
        }

        /// <summary>
        /// Crossing and Peak pair by name in both directions.
        /// </summary>
        public static UltrasoundTechnology.Gate.GateEventType Convert(this Setup.Enums.GateEventType value)
        {
            return ConvertByName<Setup.Enums.GateEventType, UltrasoundTechnology.Gate.GateEventType>(value);
        }

        public static Setup.Enums.GateEventType Convert(this UltrasoundTechnology.Gate.GateEventType value)
        {
            return ConvertByName<UltrasoundTechnology.Gate.GateEventType, Setup.Enums.GateEventType>(value);
        }

        public static UltrasoundTechnology.Gate.GateID Convert(this Setup.Enums.GateID value)
        {
            return ConvertByName<Setup.Enums.GateID, UltrasoundTechnology.Gate.GateID>(value);
        }

        public static Setup.Enums.GateID Convert(this UltrasoundTechnology.Gate.GateID value)
        {
            return ConvertByName<UltrasoundTechnology.Gate.GateID, Setup.Enums.GateID>(value);
        }

        /// <summary>
        /// Highest and First pair by name, so their values on each side do not need to match.
        /// </summary>
        public static UltrasoundTechnology.Gate.GatePeakType Convert(this Setup.Enums.GatePeakType value)
        {
            return ConvertByName<Setup.Enums.GatePeakType, UltrasoundTechnology.Gate.GatePeakType>(value);
        }

        public static Setup.Enums.GatePeakType Convert(this UltrasoundTechnology.Gate.GatePeakType value)
        {
            return ConvertByName<UltrasoundTechnology.Gate.GatePeakType, Setup.Enums.GatePeakType>(value);
        }

        /// <summary>
        /// Single and Multiple pair by name in both directions.
        /// </summary>
        public static Display.LayoutGroupMode Convert(this Setup.Enums.LayoutGroupMode value)
        {
            return ConvertByName<Setup.Enums.LayoutGroupMode, Display.LayoutGroupMode>(value);
        }

        public static Setup.Enums.LayoutGroupMode Convert(this Display.LayoutGroupMode value)
        {
            return ConvertByName<Display.LayoutGroupMode, Setup.Enums.LayoutGroupMode>(value);
        }

        public static Display.LayoutScreenMode Convert(this Setup.Enums.LayoutScreenMode value)
        {
            return ConvertByName<Setup.Enums.LayoutScreenMode, Display.LayoutScreenMode>(value);
        }

        public static Setup.Enums.LayoutScreenMode Convert(this Display.LayoutScreenMode value)
        {
            return ConvertByName<Display.LayoutScreenMode, Setup.Enums.LayoutScreenMode>(value);
        }

        /// <summary>
        /// All 39 layout members convert by name, so a layout added on one side only throws when it
        /// is converted from that side.
        /// </summary>
        public static Display.LayoutType Convert(this Setup.Enums.LayoutType value)
        {
            return ConvertByName<Setup.Enums.LayoutType, Display.LayoutType>(value);
        }

        public static Setup.Enums.LayoutType Convert(this Display.LayoutType value)
        {
            return ConvertByName<Display.LayoutType, Setup.Enums.LayoutType>(value);
        }

        /// <summary>
        /// Solid and Dashed convert by name, whatever numbers the model gives them.
        /// </summary>
        public static Layout.LineStyle Convert(this Setup.Enums.LineStyle value)
        {
            return ConvertByName<Setup.Enums.LineStyle, Layout.LineStyle>(value);
        }

        public static Setup.Enums.LineStyle Convert(this Layout.LineStyle value)
        {
            return ConvertByName<Layout.LineStyle, Setup.Enums.LineStyle>(value);
        }

        /// <summary>
        /// The setup enum is backed by ulong, and ToString gives the member name, so PA_16x128
        /// becomes the model member with that name without any arithmetic on its number.
        /// </summary>
        public static Version.ModuleType Convert(this Setup.Enums.ModuleType value)
        {
            return ConvertByName<Setup.Enums.ModuleType, Version.ModuleType>(value);
        }

        /// <summary>
        /// Unknown, which is zero, converts by name like any other member.
        /// </summary>
        public static Setup.Enums.ModuleType Convert(this Version.ModuleType value)
        {
            return ConvertByName<Version.ModuleType, Setup.Enums.ModuleType>(value);
        }

        /// <summary>
        /// Platform values are fixed numbers, not a run from zero; the by-name match ignores them,
        /// so MX2 maps to the model's MX2.
        /// </summary>
        public static Version.PlatformType Convert(this Setup.Enums.PlatformType value)
        {
            return ConvertByName<Setup.Enums.PlatformType, Version.PlatformType>(value);
        }

        public static Setup.Enums.PlatformType Convert(this Version.PlatformType value)
        {
            return ConvertByName<Version.PlatformType, Setup.Enums.PlatformType>(value);
        }

        /// <summary>
        /// Measure, Reference and Data pair by name, so Measure stays Measure although it is zero
        /// in the setup enum.
        /// </summary>
        public static Position.PositionType Convert(this Setup.Enums.PositionType value)
        {
            return ConvertByName<Setup.Enums.PositionType, Position.PositionType>(value);
        }

        public static Setup.Enums.PositionType Convert(this Position.PositionType value)
        {
            return ConvertByName<Position.PositionType, Setup.Enums.PositionType>(value);
        }

        public static Reading.ReadingType Convert(this Setup.Enums.ReadingType value)
        {
            return ConvertByName<Setup.Enums.ReadingType, Reading.ReadingType>(value);
        }

        public static Setup.Enums.ReadingType Convert(this Reading.ReadingType value)
        {
            return ConvertByName<Reading.ReadingType, Setup.Enums.ReadingType>(value);
        }

        /// <summary>
        /// Empty, the zero value an unset setup field holds, converts by name to the model's Empty
        /// or throws.
        /// </summary>
        public static Layout.ScanType Convert(this Setup.Enums.ScanType value)
        {
            return ConvertByName<Setup.Enums.ScanType, Layout.ScanType>(value);
        }

        public static Setup.Enums.ScanType Convert(this Layout.ScanType value)
        {
            return ConvertByName<Layout.ScanType, Setup.Enums.ScanType>(value);
        }

        /// <summary>
        /// Indoor and Outdoor pair by name in both directions.
        /// </summary>
        public static Display.ThemeType Convert(this Setup.Enums.ThemeType value)
        {
            return ConvertByName<Setup.Enums.ThemeType, Display.ThemeType>(value);
        }

        public static Setup.Enums.ThemeType Convert(this Display.ThemeType value)
        {
            return ConvertByName<Display.ThemeType, Setup.Enums.ThemeType>(value);
        }

        /// <summary>
        /// The setup gives Maximum the value zero and Minimum the value one; pairing goes by name,
        /// not by these numbers.
        /// </summary>
        public static Alarm.ThicknessLimitType Convert(this Setup.Enums.ThicknessLimitType value)
        {
            return ConvertByName<Setup.Enums.ThicknessLimitType, Alarm.ThicknessLimitType>(value);
        }

        public static Setup.Enums.ThicknessLimitType Convert(this Alarm.ThicknessLimitType value)
        {
            return ConvertByName<Alarm.ThicknessLimitType, Setup.Enums.ThicknessLimitType>(value);
        }

        /// <summary>
        /// TrueDepth, HalfPath and FullPath pair by name in both directions.
        /// </summary>
        public static UltrasoundTechnology.UltrasoundCorrectionType Convert(this Setup.Enums.UltrasoundCorrectionType value)
        {
            return ConvertByName<Setup.Enums.UltrasoundCorrectionType, UltrasoundTechnology.UltrasoundCorrectionType>(value);
        }

        public static Setup.Enums.UltrasoundCorrectionType Convert(this UltrasoundTechnology.UltrasoundCorrectionType value)
        {
            return ConvertByName<UltrasoundTechnology.UltrasoundCorrectionType, Setup.Enums.UltrasoundCorrectionType>(value);
        }

        /// <summary>
        /// Time and Distance pair by name in both directions.
        /// </summary>
        public static UltrasoundTechnology.UltrasoundUnitType Convert(this Setup.Enums.UltrasoundUnitType value)
        {
            return ConvertByName<Setup.Enums.UltrasoundUnitType, UltrasoundTechnology.UltrasoundUnitType>(value);
        }

        public static Setup.Enums.UltrasoundUnitType Convert(this UltrasoundTechnology.UltrasoundUnitType value)
        {
            return ConvertByName<UltrasoundTechnology.UltrasoundUnitType, Setup.Enums.UltrasoundUnitType>(value);
        }

        /// <summary>
        /// Metric and Imperial pair by name in both directions.
        /// </summary>
        public static Display.UnitSystem Convert(this Setup.Enums.UnitSystem value)
        {
            return ConvertByName<Setup.Enums.UnitSystem, Display.UnitSystem>(value);
        }

        public static Setup.Enums.UnitSystem Convert(this Display.UnitSystem value)
        {
            return ConvertByName<Display.UnitSystem, Setup.Enums.UnitSystem>(value);
        }

        /// <summary>
        /// This overload takes a non-nullable value, so WeldSetup's nullable template must be
        /// unwrapped before it is converted.
        /// </summary>
        public static Specimen.WeldTemplateType Convert(this Setup.Enums.WeldTemplateType value)
        {
            return ConvertByName<Setup.Enums.WeldTemplateType, Specimen.WeldTemplateType>(value);
        }

        public static Setup.Enums.WeldTemplateType Convert(this Specimen.WeldTemplateType value)
        {
            return ConvertByName<Specimen.WeldTemplateType, Setup.Enums.WeldTemplateType>(value);
        }

        /// <summary>
        /// The palette enum lives in the descriptor namespace rather than Setup.Enums, and its
        /// eight members still pair by name.
        /// </summary>
        public static Display.Palette.PaletteType Convert(this Setup.Layout.Scan.Descriptors.PaletteType value)
        {
            return ConvertByName<Setup.Layout.Scan.Descriptors.PaletteType, Display.Palette.PaletteType>(value);
        }

        public static Setup.Layout.Scan.Descriptors.PaletteType Convert(this Display.Palette.PaletteType value)
        {
            return ConvertByName<Display.Palette.PaletteType, Setup.Layout.Scan.Descriptors.PaletteType>(value);
        }

        /// <summary>
        /// Vertical and Horizontal convert by name into Layout.Orientation, even though the type
        /// names differ.
        /// </summary>
        public static Layout.Orientation Convert(this Setup.Enums.OrientationType value)
        {
            return ConvertByName<Setup.Enums.OrientationType, Layout.Orientation>(value);
        }

        public static Setup.Enums.OrientationType Convert(this Layout.Orientation value)
        {
            return ConvertByName<Layout.Orientation, Setup.Enums.OrientationType>(value);
        }

        /// <summary>
        /// Reference, Measure and Data become the CursorUsage members of the same names.
        /// </summary>
        public static Data.CursorUsage Convert(this Setup.Enums.CursorType value)
        {
            return ConvertByName<Setup.Enums.CursorType, Data.CursorUsage>(value);
        }

        public static Setup.Enums.CursorType Convert(this Data.CursorUsage value)
        {
            return ConvertByName<Data.CursorUsage, Setup.Enums.CursorType>(value);
        }

        /// <summary>
        /// Amplitude and Position pair by name in both directions.
        /// </summary>
        public static Data.DataType Convert(this Setup.Layout.Scan.Descriptors.DataType value)
        {
            return ConvertByName<Setup.Layout.Scan.Descriptors.DataType, Data.DataType>(value);
        }

        public static Setup.Layout.Scan.Descriptors.DataType Convert(this Data.DataType value)
        {
            return ConvertByName<Data.DataType, Setup.Layout.Scan.Descriptors.DataType>(value);
        }

        /// <summary>
        /// End, Top and Side pair by name in both directions.
        /// </summary>
        public static Layout.Scans.TotalFocusingMethodProjectionType Convert(this Setup.Layout.Scan.Descriptors.TotalFocusingMethodProjectionType value)
        {
            return ConvertByName<Setup.Layout.Scan.Descriptors.TotalFocusingMethodProjectionType, Layout.Scans.TotalFocusingMethodProjectionType>(value);
        }

        public static Setup.Layout.Scan.Descriptors.TotalFocusingMethodProjectionType Convert(this Layout.Scans.TotalFocusingMethodProjectionType value)
        {
            return ConvertByName<Layout.Scans.TotalFocusingMethodProjectionType, Setup.Layout.Scan.Descriptors.TotalFocusingMethodProjectionType>(value);
        }

        /// <summary>
        /// For a declared member, ToString returns its name, and this overload of TryParse matches
        /// that name case-sensitively against the target's members. Both type parameters are
        /// constrained to enums, so only enum values reach here.
        /// </summary>
        private static TTarget ConvertByName<TSource, TTarget>(TSource value)
            where TSource : struct, Enum
            where TTarget : struct, Enum
        {
            // An undeclared source number, such as (Setup.Enums.GateID)7, formats as "7". TryParse
            // reads the digits as a number, so IsDefined alone decides: the call returns 7 only if
            // the target declares that value, and throws otherwise.
            if (Enum.TryParse(value.ToString(), out TTarget result) && Enum.IsDefined(typeof(TTarget), result))
                return result;
            // The exception carries the parameter name "value", the source value itself, and a
            // message naming the target type's full name followed by the missing member.
            throw new ArgumentOutOfRangeException(nameof(value), value, $"{typeof(TTarget).FullName} has no member {value}.");
        }
    }
}
