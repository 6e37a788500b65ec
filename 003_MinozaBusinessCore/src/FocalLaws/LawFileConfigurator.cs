/*
 * Applies a parsed law set to a phased array context group. It writes the set's material velocity
 * into the group's total velocity before passing the laws to the group's Configure with true. It
 * can also rebuild custom laws for a new element offset.
 */
using BaseUtil.Net.Value;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Validation;

namespace Minoza.BusinessCore.FocalLaws
{
    public class LawFileConfigurator
    {
        private readonly IPhasedArrayConventionalContextGroup _group;

        public LawFileConfigurator(IPhasedArrayConventionalContextGroup group, IPhasedArrayConnector connector)
        {
            _group = group;
        }

        public void ConfigureLawsFromLawFile(LawsConfiguration laws)
        {
            _group.Velocity.TotalVelocity.Value = laws.MaterialVelocity;

            _group.Configure(laws, true);
        }

        public static void ApplyConnectorOffset(IPhasedArrayConventionalContextGroup group, uint elementOffset)
        {
            group.ReconfigureCustomLaws(elementOffset);
        }
    }
}
