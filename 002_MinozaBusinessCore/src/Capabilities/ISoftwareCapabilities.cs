using Minoza.Model.Version;

namespace Minoza.BusinessCore.Capabilities
{
    /// <summary>
    /// Software variant pro only features interface
    /// </summary>
    public interface ISoftwareCapabilities
    {
        /// <summary>
        /// Flag reporting if the multiple linear at zero groups are allowed.
        /// </summary>
        bool AllowMultipleLinearAtZeroGroups { get; }

        /// <summary>Gets a value indicating whether commands, filters, time correction gain, and dac can be defined in Context Group.</summary>
        bool AllowCustomLawFormations { get; }
        
        /// <summary>
        /// Gets the maximum number of groups for all device types.
        /// </summary>
        int MaximumGroupQuantityForAllDevices { get; }

        /// <summary>
        /// Chek if software is ScanPlan alone app
        /// </summary>
        bool IsScanPlanApp { get; }

        /// <summary>
        /// Gets the maximum device quantity of a given module type.
        /// </summary>
        int GetMaximumDeviceQuantity(ModuleType moduleType);
    }
}
