/*
 * Bundles a transducer repository and a wedge repository, each wrapping one of the two probe
 * sources given to the constructor.
 */
using Minoza.BusinessCore.Conventional;

namespace Minoza.Model.Probe.Persistence.Conventional
{
    public class XmlConventionalDataBase : IConventionalProbeSource
    {
        public IConventionalTransducerRepository TransducerRepository { get; private set; }
        public IConventionalWedgeRepository WedgeRepository { get; private set; }

        /// <summary>
        /// The transducer repository is built first. A null transducer source throws
        /// ArgumentNullException there, and the wedge repository is then never built.
        /// </summary>
        public XmlConventionalDataBase(IProbeSource<ConventionalProbe> transducerSource, IProbeSource<ConventionalProbe> wedgeSource)
        {
            InitializeProbeDataBase(transducerSource);
            InitializeWedgeDataBase(wedgeSource);
        }

        private void InitializeProbeDataBase(IProbeSource<ConventionalProbe> transducerSource)
        {
            TransducerRepository = new ConventionalTransducerRepository(transducerSource);
        }

        private void InitializeWedgeDataBase(IProbeSource<ConventionalProbe> wedgeSource)
        {
            WedgeRepository = new ConventionalWedgeRepository(wedgeSource);
        }
    }
}
