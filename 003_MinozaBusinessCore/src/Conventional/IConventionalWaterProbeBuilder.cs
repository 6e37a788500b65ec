/*
 * Builds a conventional probe through a transducer builder and a wedge builder, can be seeded from
 * an existing probe or transducer, and can be reset.
 */
namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalWaterProbeBuilder
    {
        IConventionalTransducerBuilder TransducerBuilder { get; }

        IConventionalWedgeBuilder WedgeBuilder { get; }

        void Reset();

        void Initialize(IConventionalProbe probe);

        void Initialize(IConventionalTransducer transducer);

        ConventionalProbe BuildResult();
    }
}
