/*
 * Turns a V1_0R19 encoder preset object into its V1_0R20 form by building a new object and
 * translating its preset id member by member. The public Convert handles the object and a null
 * input, and the private overload does the enum mapping, throwing for any value it does not list.
 */
using System;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R20
{
    /// <summary>
    /// Converts encoder presets from the V1_0R19 setup format to V1_0R20, where VERSA_Mouse is
    /// named VersaMOUSE.
    /// </summary>
    internal static class SetupConverter
    {
        public static Setup.EncoderPresetSetup Convert(V1_0R19.Setup.EncoderPresetSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // A null source converts to null rather than to a default preset.
            if (setup == null)
            {
                return null;
            }

            // Only PresetId is carried over. Any other member of the new object keeps whatever its
            // own initialization gives it.
            return new Setup.EncoderPresetSetup
            {
                PresetId = Convert(setup.PresetId),
            };
        }

        /// <summary>
        /// Maps each V1_0R19 member to the V1_0R20 member of the same name, and VERSA_Mouse to
        /// VersaMOUSE.
        /// </summary>
        private static Setup.Enums.EncoderPresetId Convert(V1_0R19.Setup.Enums.EncoderPresetId setupPresetId)
        {
            // Matching on members instead of casting the number keeps the result right even if the
            // two enums number their members differently. For example, VERSA_Mouse lands on
            // VersaMOUSE whatever integer each one holds.
            switch (setupPresetId)
            {
                case V1_0R19.Setup.Enums.EncoderPresetId.Default:
                    return Setup.Enums.EncoderPresetId.Default;
                case V1_0R19.Setup.Enums.EncoderPresetId.AxSEAM:
                    return Setup.Enums.EncoderPresetId.AxSEAM;
                case V1_0R19.Setup.Enums.EncoderPresetId.Chain:
                    return Setup.Enums.EncoderPresetId.Chain;
                case V1_0R19.Setup.Enums.EncoderPresetId.Cobra:
                    return Setup.Enums.EncoderPresetId.Cobra;
                case V1_0R19.Setup.Enums.EncoderPresetId.FlexoForm:
                    return Setup.Enums.EncoderPresetId.FlexoForm;
                case V1_0R19.Setup.Enums.EncoderPresetId.Glider:
                    return Setup.Enums.EncoderPresetId.Glider;
                case V1_0R19.Setup.Enums.EncoderPresetId.HSMT_Compact:
                    return Setup.Enums.EncoderPresetId.HSMT_Compact;
                case V1_0R19.Setup.Enums.EncoderPresetId.HSMT_Flex:
                    return Setup.Enums.EncoderPresetId.HSMT_Flex;
                case V1_0R19.Setup.Enums.EncoderPresetId.HST_Lite:
                    return Setup.Enums.EncoderPresetId.HST_Lite;
                case V1_0R19.Setup.Enums.EncoderPresetId.HST_X04:
                    return Setup.Enums.EncoderPresetId.HST_X04;
                case V1_0R19.Setup.Enums.EncoderPresetId.HydroFORM:
                    return Setup.Enums.EncoderPresetId.HydroFORM;
                case V1_0R19.Setup.Enums.EncoderPresetId.MapROVER:
                    return Setup.Enums.EncoderPresetId.MapROVER;
                case V1_0R19.Setup.Enums.EncoderPresetId.MapScanner:
                    return Setup.Enums.EncoderPresetId.MapScanner;
                case V1_0R19.Setup.Enums.EncoderPresetId.Mini_Wheel:
                    return Setup.Enums.EncoderPresetId.Mini_Wheel;
                case V1_0R19.Setup.Enums.EncoderPresetId.RollerFORM:
                    return Setup.Enums.EncoderPresetId.RollerFORM;
                case V1_0R19.Setup.Enums.EncoderPresetId.SteerROVER:
                    return Setup.Enums.EncoderPresetId.SteerROVER;
                // This is the only case where the source and target names differ.
                case V1_0R19.Setup.Enums.EncoderPresetId.VERSA_Mouse:
                    return Setup.Enums.EncoderPresetId.VersaMOUSE;
                case V1_0R19.Setup.Enums.EncoderPresetId.Weld_Rover:
                    return Setup.Enums.EncoderPresetId.Weld_Rover;

                // Reached by any value without a case above, such as an integer cast into the enum
                // or a V1_0R19 member that has no case here. The exception carries the value, so
                // conversion stops instead of picking a preset.
                default:
                    throw new ArgumentOutOfRangeException(nameof(setupPresetId), setupPresetId, null);
            }
        }
    }
}
