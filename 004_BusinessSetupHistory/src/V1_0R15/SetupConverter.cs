/*
 * Converts a V1_0R14 business setup into a V1_0R15 one in a single pass. Convert copies two
 * scalars directly and sends every other member, with its old and new types, to the caller's
 * automaticConvert handler, casting each result. It builds the encoding setup through
 * ConvertToEncodingSetup and then adjusts the converted data area. The handler is never stored, so
 * each call uses only the one it is given.
 */
using System.Collections.Generic;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R15
{
    /// <summary>
    /// Upgrades a V1_0R14 setup to V1_0R15. The encoders, the inspection encoders and the
    /// inspection type leave the mechanical setup for the new encoding setup; every other member
    /// goes through automaticConvert, and the data area's new index resolution is 1.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// Null input gives null. Each handler result is cast to the new member type, so the
        /// handler must return an object of that type, or null for reference types; any other
        /// result makes the cast throw.
        /// </summary>
        public static Setup.BusinessSetup Convert(V1_0R14.Setup.BusinessSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            // MechanicalSetup is converted whole and is also read again for the encoding setup, so
            // both draw on the same V1_0R14 members.
            var converted = new Setup.BusinessSetup
            {
                AcquisitionRate = setup.AcquisitionRate,
                InterleaveEnabled = setup.InterleaveEnabled,
                DataStorageType = (Setup.Enums.DataStorageType)automaticConvert(setup.DataStorageType, typeof(V1_0R14.Setup.Enums.DataStorageType), typeof(Setup.Enums.DataStorageType)),
                CreationVersion = (Setup.Version)automaticConvert(setup.CreationVersion, typeof(V1_0R14.Setup.Version), typeof(Setup.Version)),
                ConventionalTechnology = (Setup.Conventional.ConventionalTechnologySetup)automaticConvert(setup.ConventionalTechnology, typeof(V1_0R14.Setup.Conventional.ConventionalTechnologySetup), typeof(Setup.Conventional.ConventionalTechnologySetup)),
                PhasedArrayTechnology = (Setup.PhasedArray.PhasedArrayTechnologySetup)automaticConvert(setup.PhasedArrayTechnology, typeof(V1_0R14.Setup.PhasedArray.PhasedArrayTechnologySetup), typeof(Setup.PhasedArray.PhasedArrayTechnologySetup)),
                FullMatrixCaptureTechnology = (Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)automaticConvert(setup.FullMatrixCaptureTechnology, typeof(V1_0R14.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup), typeof(Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)),
                ContextGroupSetups = (List<Setup.ContextGroupSetup>)automaticConvert(setup.ContextGroupSetups, typeof(List<V1_0R14.Setup.ContextGroupSetup>), typeof(List<Setup.ContextGroupSetup>)),
                SpecimenSetup = (Setup.SpecimenSetup)automaticConvert(setup.SpecimenSetup, typeof(V1_0R14.Setup.SpecimenSetup), typeof(Setup.SpecimenSetup)),
                MechanicalSetup = (Setup.MechanicalSetup)automaticConvert(setup.MechanicalSetup, typeof(V1_0R14.Setup.MechanicalSetup), typeof(Setup.MechanicalSetup)),
                EncodingSetup = ConvertToEncodingSetup(setup.MechanicalSetup, automaticConvert),
                DataAreaSetup = (Setup.DataAreaSetup)automaticConvert(setup.DataAreaSetup, typeof(V1_0R14.Setup.DataAreaSetup), typeof(Setup.DataAreaSetup)),
                OutputSetup = (Setup.Outputs.OutputSetup)automaticConvert(setup.OutputSetup, typeof(V1_0R14.Setup.Outputs.OutputSetup), typeof(Setup.Outputs.OutputSetup)),
            };

            // This step follows the initializer, so 1 replaces whatever index resolution the
            // handler produced; a null data area stays null and is not created.
            if (converted.DataAreaSetup != null)
            {
                converted.DataAreaSetup.IndexResolution = 1;
            }

            return converted;
        }

        /// <summary>
        /// A missing mechanical setup gives an empty encoding setup, as a new setup has.
        /// </summary>
        private static Setup.EncodingSetup ConvertToEncodingSetup(V1_0R14.Setup.MechanicalSetup mechanicalSetup, AutomaticConvertHandler automaticConvert)
        {
            if (mechanicalSetup == null)
            {
                return new Setup.EncodingSetup();
            }

            // Each list is handed to the handler with its list types, so the handler converts the
            // elements as well as the list itself; a null list is passed to the handler as it is.
            return new Setup.EncodingSetup
            {
                EncoderSetups = (List<Setup.EncoderSetup>)automaticConvert(mechanicalSetup.EncoderSetups, typeof(List<V1_0R14.Setup.EncoderSetup>), typeof(List<Setup.EncoderSetup>)),
                InspectionEncoderSetups = (List<Setup.InspectionEncoderSetup>)automaticConvert(mechanicalSetup.InspectionEncoderSetups, typeof(List<V1_0R14.Setup.InspectionEncoderSetup>), typeof(List<Setup.InspectionEncoderSetup>)),
                InspectionType = (Setup.Enums.InspectionType)automaticConvert(mechanicalSetup.InspectionType, typeof(V1_0R14.Setup.Enums.InspectionType), typeof(Setup.Enums.InspectionType)),
            };
        }
    }
}
