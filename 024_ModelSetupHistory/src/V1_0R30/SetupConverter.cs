/*
 * Converts V1_0R29 setup objects into their V1_0R30 counterparts, with one public overload per
 * setup type and a private enum mapper. Each public overload returns null for a null input and
 * otherwise builds a new target object. Encoder preset conversion passes the preset id through the
 * enum mapper. Alarm conversion carries over only ID and SelectedGroupIDs and gives every other
 * field a fixed value. The enum mapper matches members by name rather than by numeric value, and
 * any value it does not list throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R30
{
    /// <summary>
    /// Coverage tools skip this class because of this attribute.
    /// </summary>
    [ExcludeFromCodeCoverage]
    static class SetupConverter
    {
        /// <summary>
        /// PresetId goes through the private enum overload below, so an unlisted preset id makes
        /// this call throw ArgumentOutOfRangeException instead of returning a partly filled object.
        /// </summary>
        public static Setup.EncoderPresetSetup Convert(
            ModelSetupHistory.V1_0R29.Setup.EncoderPresetSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // A null input comes back as null, so callers converting optional sub-setups need no
            // null check of their own.
            if (setup == null)
             return null;
           
            return new Setup.EncoderPresetSetup()
            {
                PresetId = Convert(setup.PresetId),
            };
        }

        /// <summary>
        /// Only ID and SelectedGroupIDs are taken from the source. For example, any converted alarm
        /// comes out disabled with its digital output off, watches GateA alone with no operator,
        /// raises after a count of 1 with delay 0, and has hold time 100.
        /// </summary>
        public static Setup.AlarmSetup Convert(ModelSetupHistory.V1_0R29.Setup.AlarmSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
                return null;

            return new Setup.AlarmSetup
            {
                AlarmConditions = new System.Collections.Generic.List<Setup.Enums.AlarmConditionType>() {Setup.Enums.AlarmConditionType.GateA},
                CountToRaise = 1,
                Delay = 0,
                HoldTime = 100,
                ID = setup.ID,
                IsDigitalOutputEnabled = false,
                IsEnabled = false,
                Operator = Setup.Enums.BooleanOperator.None,
                SelectedGroupIDs = setup.SelectedGroupIDs,
                DigitalOutput = Setup.Enums.AlarmDigitalOutputType.None
            };
        }

        /// <summary>
        /// Each case maps a V1_0R29 member to the V1_0R30 member of the same name, so the mapping
        /// depends on names and not on underlying integer values. A member added to the V1_0R29
        /// enum needs a matching case here, or converting it throws.
        /// </summary>
        private static Setup.Enums.EncoderPresetId Convert(V1_0R29.Setup.Enums.EncoderPresetId setupPresetId)
        {
            switch (setupPresetId)
            {
                case V1_0R29.Setup.Enums.EncoderPresetId.Default:
                    return Setup.Enums.EncoderPresetId.Default;
                case V1_0R29.Setup.Enums.EncoderPresetId.AxSEAM:
                    return Setup.Enums.EncoderPresetId.AxSEAM;
                case V1_0R29.Setup.Enums.EncoderPresetId.Chain:
                    return Setup.Enums.EncoderPresetId.Chain;
                case V1_0R29.Setup.Enums.EncoderPresetId.Cobra:
                    return Setup.Enums.EncoderPresetId.Cobra;
                case V1_0R29.Setup.Enums.EncoderPresetId.FlexoForm:
                    return Setup.Enums.EncoderPresetId.FlexoForm;
                case V1_0R29.Setup.Enums.EncoderPresetId.Glider:
                    return Setup.Enums.EncoderPresetId.Glider;
                case V1_0R29.Setup.Enums.EncoderPresetId.HSMT_Compact:
                    return Setup.Enums.EncoderPresetId.HSMT_Compact;
                case V1_0R29.Setup.Enums.EncoderPresetId.HSMT_Flex:
                    return Setup.Enums.EncoderPresetId.HSMT_Flex;
                case V1_0R29.Setup.Enums.EncoderPresetId.HST_Lite:
                    return Setup.Enums.EncoderPresetId.HST_Lite;
                case V1_0R29.Setup.Enums.EncoderPresetId.HST_X04:
                    return Setup.Enums.EncoderPresetId.HST_X04;
                case V1_0R29.Setup.Enums.EncoderPresetId.HydroFORM:
                    return Setup.Enums.EncoderPresetId.HydroFORM;
                case V1_0R29.Setup.Enums.EncoderPresetId.MapROVER:
                    return Setup.Enums.EncoderPresetId.MapROVER;
                case V1_0R29.Setup.Enums.EncoderPresetId.MapScanner:
                    return Setup.Enums.EncoderPresetId.MapScanner;
                case V1_0R29.Setup.Enums.EncoderPresetId.Mini_Wheel:
                    return Setup.Enums.EncoderPresetId.Mini_Wheel;
                case V1_0R29.Setup.Enums.EncoderPresetId.RollerFORM:
                    return Setup.Enums.EncoderPresetId.RollerFORM;
                case V1_0R29.Setup.Enums.EncoderPresetId.RollerFORM_XL:
                    return Setup.Enums.EncoderPresetId.RollerFORM_XL;
                case V1_0R29.Setup.Enums.EncoderPresetId.SteerROVER:
                    return Setup.Enums.EncoderPresetId.SteerROVER;
                case V1_0R29.Setup.Enums.EncoderPresetId.VersaMOUSE:
                    return Setup.Enums.EncoderPresetId.VersaMOUSE;
                case V1_0R29.Setup.Enums.EncoderPresetId.Weld_Rover:
                    return Setup.Enums.EncoderPresetId.Weld_Rover;

                // Any value without a case lands here, including an integer cast to the enum that
                // names no member, and the exception carries that value.
                default:
                    throw new ArgumentOutOfRangeException(nameof(setupPresetId), setupPresetId, null);
            }
        }
    }
}
