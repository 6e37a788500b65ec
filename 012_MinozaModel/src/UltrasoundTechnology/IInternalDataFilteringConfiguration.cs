using Minoza.Model.Probe;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Internal data filtering with a percentage mode and updates of the selected probe.
    /// </summary>
    internal interface IInternalDataFilteringConfiguration : IDataFilteringConfiguration
    {
        /// <summary>
        /// forceUpdate applies the mode even when the value is unchanged.
        /// </summary>
        void SetPercentageMode(double percentageMode, bool forceUpdate);

        /// <summary>
        /// Update selected probe after a change inside a group.
        /// </summary>
        /// <param name="configuredProbe">Configured probe.</param>
        void UpdateSelectedProbe(IInternalProbe configuredProbe);
    }
}
