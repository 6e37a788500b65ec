/*
 * Each Convert overload turns one V1_0R45 object into its V1_0R46 counterpart. They all follow the
 * same pattern: return null for null input, build a new target object, and hand every nested
 * member to the automaticConvert handler along with its source and target types. The only
 * hand-written work is for parts whose shape changed. The full matrix capture overload converts
 * the lists first and then patches the converted groups from the unconverted source settings.
 */
using System.Collections.Generic;
using System.Linq;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R46
{
    /// <summary>
    /// Upgrades V1_0R45 setup objects to V1_0R46. The technologies, context groups, mechanical
    /// setup and outputs of the root move into one device setup; phased array connectors get
    /// separate pulser and receiver element offsets; the envelope flag moves from the full matrix
    /// capture settings to the focusing-method groups that use them.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// An R45 setup drove one device, so the result holds exactly one device setup.
        /// </summary>
        public static Setup.BusinessSetup Convert(V1_0R45.Setup.BusinessSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // A missing root converts to a missing root rather than to an empty setup with an
            // empty device list.
            if (setup == null)
            {
                return null;
            }

            // The device-level members are gathered first so this object can become the sole entry
            // of DeviceSetups. Specimen, encoding, data area and acquisition settings stay on the
            // root below.
            var deviceSetup = new Setup.DeviceSetup
            {
                ConventionalTechnology = (Setup.Conventional.ConventionalTechnologySetup)automaticConvert(setup.ConventionalTechnology, typeof(V1_0R45.Setup.Conventional.ConventionalTechnologySetup), typeof(Setup.Conventional.ConventionalTechnologySetup)),
                PhasedArrayTechnology = (Setup.PhasedArray.PhasedArrayTechnologySetup)automaticConvert(setup.PhasedArrayTechnology, typeof(V1_0R45.Setup.PhasedArray.PhasedArrayTechnologySetup), typeof(Setup.PhasedArray.PhasedArrayTechnologySetup)),
                FullMatrixCaptureTechnology = (Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)automaticConvert(setup.FullMatrixCaptureTechnology, typeof(V1_0R45.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup), typeof(Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)),
                ContextGroupSetups = (List<Setup.ContextGroupSetup>)automaticConvert(setup.ContextGroupSetups, typeof(List<V1_0R45.Setup.ContextGroupSetup>), typeof(List<Setup.ContextGroupSetup>)),
                MechanicalSetup = (Setup.MechanicalSetup)automaticConvert(setup.MechanicalSetup, typeof(V1_0R45.Setup.MechanicalSetup), typeof(Setup.MechanicalSetup)),
                OutputSetup = (Setup.Outputs.OutputSetup)automaticConvert(setup.OutputSetup, typeof(V1_0R45.Setup.Outputs.OutputSetup), typeof(Setup.Outputs.OutputSetup)),
            };

            // Even the DataStorageType enum goes through automaticConvert with both enum types, so
            // any mapping between the two enum versions happens in the handler, not here.
            return new Setup.BusinessSetup
            {
                DataStorageType = (Setup.Enums.DataStorageType)automaticConvert(setup.DataStorageType, typeof(V1_0R45.Setup.Enums.DataStorageType), typeof(Setup.Enums.DataStorageType)),
                DeviceSetups = new List<Setup.DeviceSetup> { deviceSetup },
                SpecimenSetup = (Setup.SpecimenSetup)automaticConvert(setup.SpecimenSetup, typeof(V1_0R45.Setup.SpecimenSetup), typeof(Setup.SpecimenSetup)),
                EncodingSetup = (Setup.EncodingSetup)automaticConvert(setup.EncodingSetup, typeof(V1_0R45.Setup.EncodingSetup), typeof(Setup.EncodingSetup)),
                DataAreaSetup = (Setup.DataAreaSetup)automaticConvert(setup.DataAreaSetup, typeof(V1_0R45.Setup.DataAreaSetup), typeof(Setup.DataAreaSetup)),
                AcquisitionSettingsSetup = (Setup.AcquisitionSettingsSetup)automaticConvert(setup.AcquisitionSettingsSetup, typeof(V1_0R45.Setup.AcquisitionSettingsSetup), typeof(Setup.AcquisitionSettingsSetup)),
            };
        }

        /// <summary>
        /// The single R45 element offset applied to pulsing and receiving alike, and an R45
        /// connector has no separate receiver (nor a receiver position for R47 to copy).
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayConnectorSetup Convert(V1_0R45.Setup.PhasedArray.PhasedArrayConnectorSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // A null connector in a list stays null in the converted list.
            if (setup == null)
            {
                return null;
            }

            // Identifier and PulseSafety are copied as they are. The one offset fills both new
            // fields, so an ElementOffset of 32 gives a PulserElementOffset of 32 and a
            // ReceiverElementOffset of 32.
            return new Setup.PhasedArray.PhasedArrayConnectorSetup
            {
                Identifier = setup.Identifier,
                Probe = (Setup.PhasedArray.PhasedArrayProbeSetup)automaticConvert(setup.Probe, typeof(V1_0R45.Setup.PhasedArray.PhasedArrayProbeSetup), typeof(Setup.PhasedArray.PhasedArrayProbeSetup)),
                Adapter = (Setup.PhasedArray.PhasedArrayAdapterSetup)automaticConvert(setup.Adapter, typeof(V1_0R45.Setup.PhasedArray.PhasedArrayAdapterSetup), typeof(Setup.PhasedArray.PhasedArrayAdapterSetup)),
                PulseSafety = setup.PulseSafety,
                PulserPolarity = (Setup.Enums.PulserPolarity)automaticConvert(setup.PulserPolarity, typeof(V1_0R45.Setup.Enums.PulserPolarity), typeof(Setup.Enums.PulserPolarity)),
                PulserElementOffset = setup.ElementOffset,
                ReceiverElementOffset = setup.ElementOffset,
                HasReceiver = false,
            };
        }

        /// <summary>
        /// Each focusing-method group takes the envelope flag of the settings it names; a group
        /// whose settings are missing keeps the default.
        /// </summary>
        public static Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup Convert(V1_0R45.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            // The settings list and the group list are converted independently. The loop below
            // reads the flag from the R45 source settings, not from the converted ones.
            var technology = new Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup
            {
                SettingsSetups = (List<Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup>)automaticConvert(setup.SettingsSetups, typeof(List<V1_0R45.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup>), typeof(List<Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup>)),
                ContextGroupSetups = (List<Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups>)automaticConvert(setup.ContextGroupSetups, typeof(List<V1_0R45.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups>), typeof(List<Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups>)),
            };

            // If either list is null, no group is touched and every group keeps the default
            // envelope flag.
            if (technology.ContextGroupSetups != null && setup.SettingsSetups != null)
            {
                foreach (var group in technology.ContextGroupSetups)
                {
                    // Settings are matched on identifier equality with the group's
                    // FullMatrixCaptureSettingsIdentifier. If identifiers repeat, the first
                    // matching settings wins. Each group scans the whole list.
                    var settings = setup.SettingsSetups.FirstOrDefault(s => s.Identifier == group.FullMatrixCaptureSettingsIdentifier);
                    // A group that names an identifier absent from the settings list is skipped.
                    if (settings != null)
                    {
                        // Several groups naming the same settings all get that settings' flag. For
                        // example, two groups pointing at settings with the flag set to true both
                        // end up with true.
                        group.IsEnvelopeEnabled = settings.IsEnvelopeEnabled;
                    }
                }
            }

            // The technology is returned even when no group found its settings.
            return technology;
        }
    }
}
