using Minoza.DataComponent;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    /// <summary>
    /// Configures the TFM top view; it has no column choice, only a GPU destination.
    /// </summary>
    internal partial interface ITotalFocusingMethodTopScanDataConfigurator
    {
    }
}
