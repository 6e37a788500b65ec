namespace Minoza.BusinessCore.Pipeline.Configuration
{
    /// <summary>
    /// Handles TFM configuration notification(s).
    /// </summary>
    /// <param name="configuration">Pipeline configuration.</param>
    /// <param name="configurationId">Unique configuration identifier.</param>
    internal delegate void TotalFocusingMethodConfigurationChangeHandler(
        TotalFocusingMethodConfiguration configuration,
        ulong configurationId
        );
}
