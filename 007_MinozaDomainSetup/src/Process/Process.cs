/*
 * A process entry: its id, its input data group id and its analysis beam gains.
 */
namespace Minoza.Domain.Setup.Process
{
    public class Process
    {
        public uint id { get; set; }
        public uint inputDataGroupId { get; set; }
        public AnalysisGain analysisBeamGain { get; set; }
    }
}
