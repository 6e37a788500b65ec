namespace Minoza.Model.Layout.Configuration
{
    /// <summary>
    /// Pipeline data the total focusing method follows, as the update frequency of the pipeline
    /// that produces it (the first part of its configuration key).
    /// </summary>
    internal enum PipelineDataType : uint
    {
        /// <summary>
        /// The maximum amplitude of the A-scans of the end-scan view.
        /// </summary>
        TfmAscanMaximumAmplitude = PipelineFrequency.TotalFocusingMethodEndScan,

        /// <summary>
        /// The box gate readings of the visible column.
        /// </summary>
        BoxGateTfmBeamMaxAmplitudeOfVisibleColumn = PipelineFrequency.Readings
    }
}
