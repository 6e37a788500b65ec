/*
 * Exposes whether the side-scan configuration is applied, and sets its GPU destination.
 */
using Minoza.DataComponent;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal interface ITotalFocusingMethodSideScanDataConfigurator
    {
        bool IsConfigurationApplied { get; }

        void SetGpuDestination (IGpuDestination gpu);
    }
}
