using Minoza.Model.UltrasoundTechnology;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// Provides the methods needed to create scan plan configurations in as scan.
    /// </summary>
    internal sealed class ScanPlanScanConfigurationFactory : IScanConfigurationFactory
    {
        private readonly IInternalUltrasoundController _ultrasoundController;
        private readonly IValueProperty<bool> _isGroupProbeVisualizationModeCurrent;

        /// <summary>
        /// Initialize a new instance of the <see cref="ScanPlanScanConfigurationFactory"/> class.
        /// </summary>
        /// <param name="ultrasoundController">The ultrasound controller.</param>
        /// <param name="isGroupProbeVisualizationModeCurrent">A <see cref="IValueProperty{bool}"/> indicating if the group probe visualization mode is current.
        /// Its value should be false if the currently active scan is not a group probe visualization scan.</param>
        public ScanPlanScanConfigurationFactory(IInternalUltrasoundController ultrasoundController,
                                                IValueProperty<bool> isGroupProbeVisualizationModeCurrent)
        {
            _ultrasoundController = ultrasoundController;
            _isGroupProbeVisualizationModeCurrent = isGroupProbeVisualizationModeCurrent;
        }

        /// <inheritdoc />
        public T CreateNoGroup<T>() where T : IScanConfiguration
        {
            return (T)CreateScanPlanConfiguration();
        }
        /// <inheritdoc />
        public T Create<T>(uint targetGroupId) where T : IScanConfiguration
        {
            throw new System.InvalidOperationException("This factory can only create configurations that target no group.");
        }
        /// <inheritdoc />
        public T CreateForCurrentGroup<T>(out uint currentGroupId) where T : IScanConfiguration
        {
            throw new System.InvalidOperationException("This factory can only create configurations that target no group.");
        }

        /// <summary>
        /// Only the no-group path builds a configuration. The cast in CreateNoGroup throws if T is
        /// not implemented by ScanPlanScanConfiguration.
        /// </summary>
        private IScanPlanConfiguration CreateScanPlanConfiguration()
        {
            return new ScanPlanScanConfiguration(_ultrasoundController, _isGroupProbeVisualizationModeCurrent);
        }
    }
}
