using Minoza.Model.Data;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    /// <summary>
    /// Single-context C-scan configurator; it adds no members.
    /// </summary>
    internal partial interface ISingleContextCScanDataConfigurator : ICScanDataConfigurator
    { }
}
