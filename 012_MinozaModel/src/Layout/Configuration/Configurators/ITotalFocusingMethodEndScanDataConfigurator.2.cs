using Minoza.DataComponent;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    /// <summary>
    /// Configures the TFM end view, which shows one column of the focusing grid at a time.
    /// </summary>
    internal interface ITotalFocusingMethodEndScanDataConfigurator
    {
        bool IsConfigurationApplied { get; }

        /// <summary>
        /// Selects the grid column shown in the end view.
        /// </summary>
        void SetColumnSource (uint columnIndex);

        /// <summary>
        /// The GPU destination receives the rendered data.
        /// </summary>
        void SetGpuDestination (IGpuDestination gpu);
    }
}
