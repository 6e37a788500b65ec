namespace Minoza.BusinessCore.Pipeline.Configuration
{
    /// <summary>
    /// Observable TFM configuration.
    /// </summary>
    internal interface ITotalFocusingMethodObservablePipelineConfiguration
    {
        /// <summary>
        /// Notification for a pending configuration change.
        /// </summary>
        event TotalFocusingMethodConfigurationChangeHandler PipelineConfigurationChanging;

        /// <summary>
        /// Notification when the pipeline configuration has been changed.
        /// </summary>
        event TotalFocusingMethodConfigurationChangeHandler PipelineConfigurationChanged;

        /// <summary>
        /// Gets the current configuration.
        /// </summary>
        TotalFocusingMethodConfiguration CurrentConfiguration { get; }

        /// <summary>
        /// Gets the current configuration identifier, which should remain unique for each configuration instance for this pipeline.
        /// </summary>
        ulong CurrentConfigurationId { get; }
    }
}
