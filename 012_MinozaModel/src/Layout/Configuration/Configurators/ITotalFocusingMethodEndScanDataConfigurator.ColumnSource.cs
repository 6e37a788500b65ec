/*
 * Adds column-index selection to the partial end-scan data configurator.
 */
using Minoza.DataComponent;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal partial interface ITotalFocusingMethodEndScanDataConfigurator
    {
        void SetColumnSource (uint columnIndex);
    }
}
