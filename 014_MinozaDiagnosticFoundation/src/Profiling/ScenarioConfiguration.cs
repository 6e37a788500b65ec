/*
 * Groups the generic, A-scan and C-scan settings, each created with its defaults, with an outputs
 * configuration supplied by the caller. Validate checks the sections in that order, and the first
 * invalid one throws. ToString puts each section's summary on its own line.
 */
using System.Text;

namespace Minoza.DiagnosticFoundation.Profiling
{
    public class ScenarioConfiguration
    {
        public GenericSettings Generic { get; }
        public AScanConfiguration AScans { get; }
        public CScanConfiguration CScans { get; }
        public IOutputsConfiguration Outputs { get; }

        public ScenarioConfiguration(IOutputsConfiguration ouputsConfiguration)
        {
            Generic = new GenericSettings();
            AScans = new AScanConfiguration();
            CScans = new CScanConfiguration();
            Outputs = ouputsConfiguration;
        }

        public void Validate()
        {
            Generic.Validate();
            AScans.Validate();
            CScans.Validate();
            Outputs.Validate();
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine(Generic.ToString());
            builder.AppendLine(AScans.ToString());
            builder.AppendLine(CScans.ToString());
            builder.AppendLine(Outputs.ToString());

            return builder.ToString();
        }
    }
}
