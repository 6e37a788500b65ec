/*
 * Builds a conventional contact probe from transducer and wedge sub-builders. Before BuildResult,
 * the builder can be reset or initialized from an existing probe or from a transducer alone.
 */
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalContactProbeBuilder
    {
        IConventionalTransducerBuilder TransducerBuilder { get; }
        IConventionalWedgeBuilder WedgeBuilder { get; }

        void Reset();
        void Initialize(IConventionalProbe probe);
        void Initialize(IConventionalTransducer transducer);
        ConventionalProbe BuildResult();
    }
}
