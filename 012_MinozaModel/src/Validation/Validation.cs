/*
 * Validates a model setup and collects every problem found as a ValidationType in a
 * ValidationResult, instead of stopping at the first. The entry point first rejects a setup that
 * lacks any required section. It then checks the device count against the software capability
 * limit, each device and its groups, all three palette families and the application version. Most
 * checks add straight to the result's internal set, so they carry no argument; only the
 * device-quantity overflow records one. Some failures return early and skip deeper checks, so a
 * result may hold only the coarsest problem.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Capabilities;
using Minoza.Model.File;
using Minoza.Model.Setup;
using Minoza.Model.Setup.Enums;
using PaletteSetup = Minoza.Model.Setup.PaletteSetup;

namespace Minoza.Model.Validation
{
    internal static class Validation
    {
        /// <summary>
        /// Convenience overload that starts from an empty result.
        /// </summary>
        internal static ValidationResult ValidateSetup(ModelSetup setup, ValidationInformation validationInformation, bool isLoadingData, ISoftwareCapabilities softwareCapabilities)
        {
            var validationResult = new ValidationResult();
            ValidateSetup(setup, validationInformation, isLoadingData, softwareCapabilities, validationResult);
            return validationResult;
        }

        internal static void ValidateSetup(ModelSetup setup, ValidationInformation validationInformation, bool isLoadingData, ISoftwareCapabilities softwareCapabilities, ValidationResult validationResult)
        {
            var result = validationResult.InternalValidations;
            // A missing required section makes the setup unusable, so only InvalidSetup is
            // reported and no further check runs.
            if (setup == null || setup.Cursors == null || setup.Ascan == null || setup.GeneralDisplay == null || setup.SoftwareInformation == null || setup.SoftwareInformation.ApplicationName == null || setup.Specimen == null || setup.EncoderPresetSetup == null)
            {
                result.Add(ValidationType.InvalidSetup);
                return;
            }

            // Device checks run before the palette and version checks, and an early return inside
            // them does not stop those later checks.
            ValidateDeviceSetups(setup.DeviceSetups, validationInformation, isLoadingData, softwareCapabilities, validationResult);

            ValidatePalettes(setup.GeneralDisplay.PalettesSetup.AmplitudePalettes, result);
            ValidatePalettes(setup.GeneralDisplay.PalettesSetup.PositionPalettes, result);
            ValidatePalettes(setup.GeneralDisplay.PalettesSetup.TofdPalettes, result);

            // Checked last and independently: an unknown application or a too-old version adds its
            // own type alongside any device or palette problems.
            if (VersionIsSupported(setup.SoftwareInformation, validationInformation.SupportedApplications) == false)
            {
                result.Add(ValidationType.ApplicationVersionNotSupported);
            }
        }

        /// <summary>
        /// No check returns early, so one group can contribute several types; adding the same type
        /// twice leaves one entry because the result is a set.
        /// </summary>
        private static void ValidateGroupSetup(GroupSetup groupSetup, ISet<ValidationType> result)
        {
            if (groupSetup.GatesByContext == true)
            {
                result.Add(ValidationType.UnsupportedGateMode);
            }

            if (groupSetup.ReadingSetup.Readings == null ||
                groupSetup.CScanSources == null)
            {
                result.Add(ValidationType.InvalidSetup);
            }

            if (groupSetup.PaletteZoomSetups == null)
            {
                result.Add(ValidationType.InvalidSetup);
            }

            var type = groupSetup.DataSource;
            if (type == DataSourceType.AllLaws)
            {
                result.Add(ValidationType.UnsupportedDataSourceType);
            }
        }

        private static void ValidateGroupSetups(GroupsSetup groupsSetup, ISet<ValidationType> result)
        {
            // A missing or empty group list is reported as InvalidGroupCount and no group is
            // inspected.
            if (groupsSetup.GroupSetupList == null ||
                groupsSetup.GroupSetupList.Count == 0)
            {
                result.Add(ValidationType.InvalidGroupCount);
                return;
            }
            
            foreach (var groupSetup in groupsSetup.GroupSetupList)
            {
                ValidateGroupSetup(groupSetup, result);
            }
        }

        private static void ValidateDeviceSetup(DeviceSetup deviceSetup, ValidationInformation validationInformation, bool isLoadingData, ISet<ValidationType> result)
        {
            // Each null-conditional chain yields null if any link is missing, so an absent
            // technology or connector setup counts the same as an absent probe assemblies list.
            if (deviceSetup == null ||
                deviceSetup.HardwareInformation == null ||
                deviceSetup.GroupSetups == null ||
                deviceSetup.Alarms == null ||
                deviceSetup.DigitalInputs == null ||
                deviceSetup.PhasedArrayTechnologySetup?.SingleElementConnectorSetup?.ProbeAssembliesSetup == null ||
                deviceSetup.PhasedArrayTechnologySetup?.MultiElementConnectorSetup?.ProbeAssembliesSetup == null ||
                deviceSetup.ConventionalTechnologySetup?.SingleElementConnectorSetup?.ProbeAssembliesSetup == null)
            {
                result.Add(ValidationType.InvalidSetup);
                return;
            }

            // Alarms with missing group IDs or conditions end this device's validation, so its
            // platform, module and groups go unchecked.
            if(HaveAlarmsInvalidArguments(deviceSetup.Alarms))
            {
                result.Add(ValidationType.InvalidSetup);
                return;
            }

            if(validationInformation.SupportedPlatforms.Contains(deviceSetup.HardwareInformation.PlatformId.Convert()) == false)
            {
                result.Add(ValidationType.PlatformNotSupported);
            }
            var convertedModuleId = deviceSetup.HardwareInformation.ModuleId.Convert();
            if (validationInformation.SupportedModulesForSetup.Contains(convertedModuleId) == false)
            {
                result.Add(ValidationType.ModuleNotSupported);
            }
            // Loading data also requires the module to be supported for data; failing either
            // module check adds the same single ModuleNotSupported entry.
            if (isLoadingData == true && validationInformation.SupportedModulesForData.Contains(convertedModuleId) == false)
            {
                result.Add(ValidationType.ModuleNotSupported);
            }
            // Exactly three alarms are expected; two or four both add InvalidAlarmCount.
            if (deviceSetup.Alarms.Count != 3)
            {
                result.Add(ValidationType.InvalidAlarmCount);
            }
            ValidateGroupSetups(deviceSetup.GroupSetups, result);
        }

        private static void ValidateDeviceSetups(IReadOnlyList<Setup.DeviceSetup> deviceSetups, ValidationInformation validationInformation, bool isLoadingData, ISoftwareCapabilities softwareCapabilities, ValidationResult validationResult)
        {
            // deviceQuantity is 0 for a null list, so the next test covers null and empty
            // together.
            var deviceQuantity = deviceSetups?.Count ?? 0;
            if (deviceSetups == null || deviceQuantity == 0)
            {
                validationResult.Add(ValidationType.InvalidDeviceQuantity);
                return;
            }

            var firstHardwareInformation = deviceSetups[0]?.HardwareInformation;
            if (firstHardwareInformation == null)
            {
                validationResult.Add(ValidationType.InvalidSetup);
                return;
            }
            // The first device's module alone sets the device limit; mixed modules are reported
            // later by ValidateModuleType.
            var module = firstHardwareInformation.ModuleId.Convert();

            var maxDevice = softwareCapabilities.GetMaximumDeviceQuantity(module);
            // Example: three devices against a limit of two adds InvalidDeviceQuantity with
            // arguments 3 and 2 and skips the per-device checks.
            if (deviceQuantity > maxDevice)
            {
                var argument = new InvalidDeviceQuantityArguments(deviceQuantity, maxDevice);
                validationResult.Add(ValidationType.InvalidDeviceQuantity, argument);
                return;
            }
            foreach (var deviceSetup in deviceSetups)
            {
                ValidateDeviceSetup(deviceSetup, validationInformation, isLoadingData, validationResult.InternalValidations);
            }

            ValidateModuleType(deviceSetups, validationResult);
        }

        /// <summary>
        /// Expects a non-empty list whose first entry has hardware information, which
        /// ValidateDeviceSetups ensures before calling. Later entries without hardware information
        /// are skipped. The first differing module adds one UnsupportedMultiDeviceType and ends the
        /// scan.
        /// </summary>
        internal static void ValidateModuleType(IReadOnlyList<Setup.DeviceSetup> deviceSetups, ValidationResult validationResult)
        {
            var mainDeviceModuleType = deviceSetups[0].HardwareInformation.ModuleId;
            for (int i = 1; i < deviceSetups.Count; i++)
            {
                if (deviceSetups[i]?.HardwareInformation == null)
                {
                    continue;
                }
                var secondaryDeviceModuleType = deviceSetups[i].HardwareInformation.ModuleId;
                if (mainDeviceModuleType != secondaryDeviceModuleType)
                {
                    validationResult.Add(ValidationType.UnsupportedMultiDeviceType);
                    break;
                }
            }
        }

        /// <summary>
        /// Supported when any listed application matches the id and both the major and the minor
        /// number reach that entry's minimums, each compared on its own. Example: version 2.3
        /// against a minimum of 2.1 passes; an empty list never matches.
        /// </summary>
        internal static bool VersionIsSupported(SoftwareInformationSetup softwareInformationSetup, List<ApplicationInformation> supportedApplications)
        {
            var versionIsSupported = false;
            foreach (var supportedApplication in supportedApplications)
            {
                if (softwareInformationSetup.ApplicationId == supportedApplication.ApplicationType.Convert() &&
                    softwareInformationSetup.MajorVersion >= supportedApplication.MinimumMajorVersion &&
                    softwareInformationSetup.MinorVersion >= supportedApplication.MinimumMinorVersion)
                {
                    versionIsSupported = true;
                    break;
                }
            }

            return versionIsSupported;
        }
        private static bool HaveAlarmsInvalidArguments(IEnumerable<AlarmSetup> alarms)
        {
            return alarms.Any(alarm => alarm.SelectedGroupIDs == null || alarm.AlarmConditions == null);
        }

        private static void ValidatePalettes(Setup.PaletteSetup palette, ISet<ValidationType> result)
        {
            // An absent palette is accepted; a present one needs at least one main color.
            if (palette != null && palette.MainColors.Count == 0)
            {
                result.Add(ValidationType.InvalidPaletteMainColorQuantity);
            }
        }
    }
}
