namespace Minoza.Model.Layout.Configuration.Configurators
{
    /// <summary>
    /// What every pipeline configurator offers: whether its configuration has been applied.
    /// </summary>
    internal interface IConfigurator
    {
        bool IsConfigurationApplied { get; }
    }
}
