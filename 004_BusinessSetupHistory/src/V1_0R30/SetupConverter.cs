/*
 * Builds a V1_0R30 business setup from a V1_0R29 one, member by member. Each carried-over member
 * is passed to the automaticConvert handler with its old type and its new type, and the object
 * that comes back is cast to the new type. Only the acquisition settings are put together here by
 * hand, from fields at the root of the old setup. The object initializer assigns members in the
 * order written, so the handler is called in that order. Any V1_0R30 member not named here keeps
 * whatever value the new setup gets on construction.
 */
using System.Collections.Generic;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R30
{
    /// <summary>
    /// Upgrades a V1_0R29 setup to V1_0R30. The acquisition rate and the interleave flag move
    /// from the setup root into the new acquisition settings; every other member goes through
    /// automaticConvert.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// The casts assume the handler returns an instance of the requested new type, and a wrong
        /// type throws InvalidCastException. For the enum member the result is unboxed, so a null
        /// return throws there as well.
        /// </summary>
        public static Setup.BusinessSetup Convert(V1_0R29.Setup.BusinessSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // A null source gives a null result rather than an empty setup, so callers must handle
            // a missing setup.
            if (setup == null)
            {
                return null;
            }

            return new Setup.BusinessSetup
            {
                DataStorageType = (Setup.Enums.DataStorageType)automaticConvert(setup.DataStorageType, typeof(V1_0R29.Setup.Enums.DataStorageType), typeof(Setup.Enums.DataStorageType)),
                CreationVersion = (Setup.Version)automaticConvert(setup.CreationVersion, typeof(V1_0R29.Setup.Version), typeof(Setup.Version)),
                ConventionalTechnology = (Setup.Conventional.ConventionalTechnologySetup)automaticConvert(setup.ConventionalTechnology, typeof(V1_0R29.Setup.Conventional.ConventionalTechnologySetup), typeof(Setup.Conventional.ConventionalTechnologySetup)),
                PhasedArrayTechnology = (Setup.PhasedArray.PhasedArrayTechnologySetup)automaticConvert(setup.PhasedArrayTechnology, typeof(V1_0R29.Setup.PhasedArray.PhasedArrayTechnologySetup), typeof(Setup.PhasedArray.PhasedArrayTechnologySetup)),
                FullMatrixCaptureTechnology = (Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)automaticConvert(setup.FullMatrixCaptureTechnology, typeof(V1_0R29.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup), typeof(Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)),
                ContextGroupSetups = (List<Setup.ContextGroupSetup>)automaticConvert(setup.ContextGroupSetups, typeof(List<V1_0R29.Setup.ContextGroupSetup>), typeof(List<Setup.ContextGroupSetup>)),
                SpecimenSetup = (Setup.SpecimenSetup)automaticConvert(setup.SpecimenSetup, typeof(V1_0R29.Setup.SpecimenSetup), typeof(Setup.SpecimenSetup)),
                MechanicalSetup = (Setup.MechanicalSetup)automaticConvert(setup.MechanicalSetup, typeof(V1_0R29.Setup.MechanicalSetup), typeof(Setup.MechanicalSetup)),
                EncodingSetup = (Setup.EncodingSetup)automaticConvert(setup.EncodingSetup, typeof(V1_0R29.Setup.EncodingSetup), typeof(Setup.EncodingSetup)),
                DataAreaSetup = (Setup.DataAreaSetup)automaticConvert(setup.DataAreaSetup, typeof(V1_0R29.Setup.DataAreaSetup), typeof(Setup.DataAreaSetup)),
                OutputSetup = (Setup.Outputs.OutputSetup)automaticConvert(setup.OutputSetup, typeof(V1_0R29.Setup.Outputs.OutputSetup), typeof(Setup.Outputs.OutputSetup)),
                // The rate saved before was the one applied, so it seeds both rates.
                AcquisitionSettingsSetup = new Setup.AcquisitionSettingsSetup
                {
                    Rate = setup.AcquisitionRate,
                    AppliedRate = setup.AcquisitionRate,
                    InterleaveEnabled = setup.InterleaveEnabled,
                },
            };
        }
    }
}
