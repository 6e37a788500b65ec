/*
 * Converts an encoder preset setup from the V1_0R21 model to the V1_0R22 model. The public Convert
 * builds a new setup object and passes its preset ID to a private overload. That overload maps
 * each old enum member to the new member of the same name through an explicit switch rather than a
 * numeric cast. The mapping therefore holds even if the two enums number their members
 * differently. A null setup converts to null, and an ID with no matching case ends the conversion
 * with an exception.
 */
using System;
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using SetupEnums = ModelSetupHistory.V1_0R22.Setup.Enums;
using V1_0R21 = ModelSetupHistory.V1_0R21;
using URLSetup = ModelSetupHistory.V1_0R22.Setup;

namespace ModelSetupHistory.V1_0R22
{
    static class SetupConverter
    {
        /// <summary>
        /// Only reads the source setup and returns a fresh V1_0R22 object on each call.
        /// </summary>
        public static URLSetup.EncoderPresetSetup Convert(V1_0R21.Setup.EncoderPresetSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // A missing source setup is passed on as a missing result, not as a setup with some
            // default preset.
            if (setup == null)
            {
                return null;
            }

            return new URLSetup.EncoderPresetSetup
            {
                PresetId = Convert(setup.PresetId),
            };
        }

        /// <summary>
        /// Each case returns the V1_0R22 member named like the V1_0R21 member it matches, so the
        /// result never depends on the numbers either enum assigns.
        /// </summary>
        private static SetupEnums.EncoderPresetId Convert(V1_0R21.Setup.Enums.EncoderPresetId setupPresetId)
        {
            switch (setupPresetId)
            {
                case V1_0R21.Setup.Enums.EncoderPresetId.Default:
                    return SetupEnums.EncoderPresetId.Default;

                case V1_0R21.Setup.Enums.EncoderPresetId.AxSEAM:
                    return SetupEnums.EncoderPresetId.AxSEAM;

                case V1_0R21.Setup.Enums.EncoderPresetId.Chain:
                    return SetupEnums.EncoderPresetId.Chain;

                case V1_0R21.Setup.Enums.EncoderPresetId.Cobra:
                    return SetupEnums.EncoderPresetId.Cobra;

                case V1_0R21.Setup.Enums.EncoderPresetId.FlexoForm:
                    return SetupEnums.EncoderPresetId.FlexoForm;

                case V1_0R21.Setup.Enums.EncoderPresetId.Glider:
                    return SetupEnums.EncoderPresetId.Glider;

                case V1_0R21.Setup.Enums.EncoderPresetId.HSMT_Compact:
                    return SetupEnums.EncoderPresetId.HSMT_Compact;

                case V1_0R21.Setup.Enums.EncoderPresetId.HSMT_Flex:
                    return SetupEnums.EncoderPresetId.HSMT_Flex;

                case V1_0R21.Setup.Enums.EncoderPresetId.HST_Lite:
                    return SetupEnums.EncoderPresetId.HST_Lite;

                case V1_0R21.Setup.Enums.EncoderPresetId.HST_X04:
                    return SetupEnums.EncoderPresetId.HST_X04;

                case V1_0R21.Setup.Enums.EncoderPresetId.HydroFORM:
                    return SetupEnums.EncoderPresetId.HydroFORM;

                case V1_0R21.Setup.Enums.EncoderPresetId.MapROVER:
                    return SetupEnums.EncoderPresetId.MapROVER;

                case V1_0R21.Setup.Enums.EncoderPresetId.MapScanner:
                    return SetupEnums.EncoderPresetId.MapScanner;

                case V1_0R21.Setup.Enums.EncoderPresetId.Mini_Wheel:
                    return SetupEnums.EncoderPresetId.Mini_Wheel;

                case V1_0R21.Setup.Enums.EncoderPresetId.RollerFORM:
                    return SetupEnums.EncoderPresetId.RollerFORM;

                case V1_0R21.Setup.Enums.EncoderPresetId.SteerROVER:
                    return SetupEnums.EncoderPresetId.SteerROVER;

                case V1_0R21.Setup.Enums.EncoderPresetId.VersaMOUSE:
                    return SetupEnums.EncoderPresetId.VersaMOUSE;

                case V1_0R21.Setup.Enums.EncoderPresetId.Weld_Rover:
                    return SetupEnums.EncoderPresetId.Weld_Rover;

                // Any value outside the listed members, such as an integer cast to the enum,
                // throws ArgumentOutOfRangeException carrying that value. Nothing here catches it,
                // so it propagates out of the public Convert.
                default:
                    throw new ArgumentOutOfRangeException(nameof(setupPresetId), setupPresetId, null);

            }
        }
    }
}
