namespace Minoza.Model.Layout.Configuration.Configurators
{
    /// <summary>
    /// A configurator of C-scan data.
    /// </summary>
    internal interface ICScanDataConfigurator : IConfigurator
    { }
}
