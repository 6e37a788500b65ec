/*
 * Builds one acquisition unit for each device setup, pairing each business device setup with the
 * model device setup at the same index. The model supplies the hardware details, and the business
 * setup supplies the applied acquisition rate.
 */
using Minoza.BusinessCore.Setup;
using Minoza.Domain.Setup.Device;
using Minoza.Model.Setup;
using System.Collections.Generic;

namespace Minoza.FileAccess.Serializers.DomainSetup
{
    public static class AcquisitionUnitsConverter
    {
        public static List<AcquisitionUnit> ConvertAcquisitionUnits(
            BusinessSetup businessSetup,
            ModelSetup modelSetup)
        {
            List<AcquisitionUnit> acquisitionUnits = new List<AcquisitionUnit>();

            // The loop is bounded by the business device count but also indexes
            // modelSetup.DeviceSetups, so the model list needs at least as many entries. Ids are
            // the loop index: three devices get ids 0, 1 and 2.
            for (int i = 0; i < businessSetup.DeviceSetups.Count; i++)
            {
                var hardwareInformation = modelSetup.DeviceSetups[i].HardwareInformation;
                // An empty serial number is stored as null, so the output never holds an empty
                // string here.
                var serialNumber = GetSerialNumber(hardwareInformation.CreationPlatformSerialNumber);

                AcquisitionUnit acquisitionUnit = new AcquisitionUnit
                {
                    id = (uint)i,
                    platform = GetPlatformString(hardwareInformation.PlatformId),
                    model = hardwareInformation.ModuleId.ToString(),
                    serialNumber = serialNumber,
                    name = modelSetup.SoftwareInformation.ApplicationId.ToString(),
                    acquisitionRate = businessSetup.AcquisitionSettingsSetup.AppliedRate,
                };

                acquisitionUnits.Add(acquisitionUnit);
            }

            return acquisitionUnits;
        }

        /// <summary>
        /// Returns null for both null and "" and returns any non-empty string unchanged; "A1" stays
        /// "A1".
        /// </summary>
        private static string GetSerialNumber(string serialNumber)
        {
            if (serialNumber == null)
            {
                return null;
            }

            if (serialNumber.Length > 0)
            {
                return serialNumber;
            }

            return null;
        }

        private static string GetPlatformString(Model.Setup.Enums.PlatformType platformType)
        {
            // MX3 is written as a fixed display string; every other platform is written as its
            // enum member name.
            if (platformType == Model.Setup.Enums.PlatformType.MX3)
            {
                return "OmniScanX3";
            }

            return platformType.ToString();
        }
    }
}
