/*
 * Applies a law-file configuration to a conventional phased-array group, and reapplies custom laws
 * with a connector element offset.
 */
namespace Minoza.BusinessCore.FocalLaws
{
    using BaseUtil.Net.Value;
    using Minoza.BusinessCore.PhasedArray;

    public class LawFileConfigurator
    {
        private readonly IPhasedArrayConventionalContextGroup _group;

        public LawFileConfigurator(IPhasedArrayConventionalContextGroup group, IPhasedArrayProbeAssembly probeAssembly)
        {
            _group = group;
        }

        public void ConfigureLawsFromLawFile(LawsConfiguration laws)
        {
            // Writes the laws' material velocity into the group's total velocity before handing
            // the laws to Configure.
            _group.Velocity.TotalVelocity.Value = laws.MaterialVelocity;
            _group.Configure(laws);
        }

        public static void ApplyConnectorOffset(IPhasedArrayConventionalContextGroup group, uint elementOffset)
        {
            group.ReconfigureCustomLaws(elementOffset);
        }
    }
}
