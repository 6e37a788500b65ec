/*
 * Holds application-level switches and limits; the group limit is fixed at 8, while the device
 * limit per module depends on whether the app is the scan-plan app.
 */
using Minoza.Model.Version;

namespace Minoza.BusinessCore.Capabilities
{
    public class SoftwareCapabilities : ISoftwareCapabilities
    {
        public bool AllowMultipleLinearAtZeroGroups { get; }

        public bool AllowCustomLawFormations { get; }

        public int MaximumGroupQuantityForAllDevices => 8;

        public int MaximumDeviceQuantity { get; }

        public bool IsScanPlanApp { get; }

        public SoftwareCapabilities(
            bool allowMultipleLinearAtZeroGroups,
            bool allowCustomLawFormations,
            int maximumDeviceQuantity,
            bool isScanPlanApp)
        {
            AllowMultipleLinearAtZeroGroups = allowMultipleLinearAtZeroGroups;
            AllowCustomLawFormations = allowCustomLawFormations;
            MaximumDeviceQuantity = maximumDeviceQuantity;
            IsScanPlanApp = isScanPlanApp;
        }

        /// <summary>
        /// The result depends only on IsScanPlanApp and moduleType: 2 for DuetM1_64x256 in the
        /// scan-plan app, otherwise 1.
        /// </summary>
        public int GetMaximumDeviceQuantity(ModuleType moduleType)
        {
            if (!IsScanPlanApp)
            {
                return 1;
            }

            if (moduleType == ModuleType.DuetM1_64x256)
            {
                return 2;
            }

            return 1;
        }
    }
}
