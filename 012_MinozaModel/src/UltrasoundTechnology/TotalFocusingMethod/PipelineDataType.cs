using Minoza.Model.Layout.Configuration;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    /// <summary>
    /// The pipeline entries a TFM formation points at its visible column, keyed as the pipeline
    /// configurator keys them: the end-scan maximum amplitude at the end-scan rate, and the box-gate
    /// beam maximum amplitude with the readings.
    /// </summary>
    internal enum PipelineDataType : uint
    {
        TfmAscanMaximumAmplitude = PipelineFrequency.TotalFocusingMethodEndScan,
        BoxGateTfmBeamMaxAmplitudeOfVisibleColumn = MergedDataAcquisitionType.InspectionCalibration_UTSetup,
    }
}
