using Minoza.Model.Data;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    /// <summary>
    /// Top-scan variant; it adds no members.
    /// </summary>
    internal partial interface ITotalFocusingMethodTopScanDataConfigurator : ITotalFocusingMethodScanDataConfigurator
    { }
}
