namespace Minoza.Model.Layout.Configuration.Configurators
{
    /// <summary>
    /// End-scan variant; it adds no members.
    /// </summary>
    internal partial interface ITotalFocusingMethodEndScanDataConfigurator : ITotalFocusingMethodScanDataConfigurator
    { }
}
