/*
 * Holds a pipeline frequency for each data kind as a uint, the type of IConfiguratorSelector's
 * pipelineFrequency argument. Seven values are 20, two are 5 and only AScan is 60, so a frequency
 * alone does not tell the kinds apart.
 */
namespace Minoza.Model.Layout.Configuration
{
    internal static class PipelineFrequency
    {
        public const uint AScan = 60;
        public const uint CScan = 20;
        public const uint SScan = 20;
        public const uint BScan = 20;
        public const uint TotalFocusingMethodEndScan = 20;
        public const uint TotalFocusingMethodScrollingScan = 20;
        public const uint CalibrationEnvelope = 20;
        public const uint CalibrationReferenceGate = 5;
        public const uint Readings = 5;
        public const uint Alarms = 20;
    }
}
