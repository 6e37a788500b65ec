/*
 * Upgrades a setup tree from the V1_0R23 classes to the V1_0R24 ones. Most members are handed to
 * the supplied automaticConvert delegate together with their old and new types, and the result is
 * cast to the new type. Plain doubles and bools are copied directly. The encoding setup goes
 * through its own Convert overload, which fills the acquisition start positions from the old data
 * area's scan and index start.
 */
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R24
{
    static class SetupConverter
    {
        /// <summary>
        /// A null setup converts to null. Otherwise setup.DataAreaSetup must be non-null, because
        /// its ScanStart and IndexStart are read directly to build the encoding setup.
        /// </summary>
        public static Setup.BusinessSetup Convert(V1_0R23.Setup.BusinessSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
                return null;

            // Version is not assigned here, so the result keeps the field initializer's
            // CurrentVersion, while CreationVersion is carried over from the old setup. Lists are
            // converted whole, with the generic List types of the old and new element classes
            // passed as the type arguments.
            return new Setup.BusinessSetup
            {
                ConventionalTechnology = (Setup.Conventional.ConventionalTechnologySetup)automaticConvert(setup.ConventionalTechnology, typeof(V1_0R23.Setup.Conventional.ConventionalTechnologySetup), typeof(Setup.Conventional.ConventionalTechnologySetup)),
                PhasedArrayTechnology = (Setup.PhasedArray.PhasedArrayTechnologySetup)automaticConvert(setup.PhasedArrayTechnology, typeof(V1_0R23.Setup.PhasedArray.PhasedArrayTechnologySetup), typeof(Setup.PhasedArray.PhasedArrayTechnologySetup)),
                FullMatrixCaptureTechnology = (Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)automaticConvert(setup.FullMatrixCaptureTechnology, typeof(V1_0R23.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup), typeof(Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)),
                ContextGroupSetups = (System.Collections.Generic.List<Setup.ContextGroupSetup>)automaticConvert(setup.ContextGroupSetups, typeof(System.Collections.Generic.List<V1_0R23.Setup.ContextGroupSetup>), typeof(System.Collections.Generic.List<Setup.ContextGroupSetup>)),
                SpecimenSetup = (Setup.SpecimenSetup)automaticConvert(setup.SpecimenSetup, typeof(V1_0R23.Setup.SpecimenSetup), typeof(Setup.SpecimenSetup)),
                MechanicalSetup = (Setup.MechanicalSetup)automaticConvert(setup.MechanicalSetup, typeof(V1_0R23.Setup.MechanicalSetup), typeof(Setup.MechanicalSetup)),
                EncodingSetup = Convert(setup.EncodingSetup, setup.DataAreaSetup.ScanStart, setup.DataAreaSetup.IndexStart, automaticConvert),
                DataAreaSetup = (Setup.DataAreaSetup)automaticConvert(setup.DataAreaSetup, typeof(V1_0R23.Setup.DataAreaSetup), typeof(Setup.DataAreaSetup)),
                OutputSetup = (Setup.Outputs.OutputSetup)automaticConvert(setup.OutputSetup, typeof(V1_0R23.Setup.Outputs.OutputSetup), typeof(Setup.Outputs.OutputSetup)),
                AcquisitionRate = setup.AcquisitionRate,
                InterleaveEnabled = setup.InterleaveEnabled,
                DataStorageType = (Setup.Enums.DataStorageType)automaticConvert(setup.DataStorageType, typeof(V1_0R23.Setup.Enums.DataStorageType), typeof(Setup.Enums.DataStorageType)),
                CreationVersion = (Setup.Version)automaticConvert(setup.CreationVersion, typeof(V1_0R23.Setup.Version), typeof(Setup.Version)),
            };
        }

        /// <summary>
        /// Builds the new EncodingSetup from the old one. AcquisitionStartScanPosition and
        /// AcquisitionStartIndexPosition are filled from the two default positions, not from any
        /// value of the old encoding setup.
        /// </summary>
        private static Setup.EncodingSetup Convert(V1_0R23.Setup.EncodingSetup setup, double defaultAcquisitionStartScanPosition, double defaultAcquisitionStartIndexPosition, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
                return null;
            
            // The encoder lists and the inspection type go through automaticConvert, and the
            // clicker reset positions are copied unchanged. For example, an old data area starting
            // at scan 10 and index 0 gives acquisition start positions of 10 and 0.
            return new Setup.EncodingSetup
            {
                EncoderSetups = (System.Collections.Generic.List<Setup.EncoderSetup>)automaticConvert(setup.EncoderSetups, typeof(System.Collections.Generic.List<V1_0R23.Setup.EncoderSetup>), typeof(System.Collections.Generic.List<Setup.EncoderSetup>)),
                InspectionType = (Setup.Enums.InspectionType)automaticConvert(setup.InspectionType, typeof(V1_0R23.Setup.Enums.InspectionType), typeof(Setup.Enums.InspectionType)),
                InspectionEncoderSetups = (System.Collections.Generic.List<Setup.InspectionEncoderSetup>)automaticConvert(setup.InspectionEncoderSetups, typeof(System.Collections.Generic.List<V1_0R23.Setup.InspectionEncoderSetup>), typeof(System.Collections.Generic.List<Setup.InspectionEncoderSetup>)),
                ClickerResetScanPosition = setup.ClickerResetScanPosition,
                ClickerResetIndexPosition = setup.ClickerResetIndexPosition,

                AcquisitionStartScanPosition = defaultAcquisitionStartScanPosition,
                AcquisitionStartIndexPosition = defaultAcquisitionStartIndexPosition
            };
        }
    }
}
