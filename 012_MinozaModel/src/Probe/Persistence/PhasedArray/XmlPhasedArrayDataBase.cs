/*
 * Builds the transducer and wedge repositories from two probe sources and exposes them as
 * properties that only the constructor sets.
 */
using JunkyParser.Xml;
using Minoza.BusinessCore.PhasedArray;

namespace Minoza.Model.Probe.Persistence.PhasedArray
{
    public class XmlPhasedArrayDataBase : IPhasedArrayProbeSource
    {
        public IPhasedArrayTransducerRepository TransducerRepository { get; private set; }
        public IPhasedArrayWedgeRepository WedgeRepository { get; private set; }

        public XmlPhasedArrayDataBase(
            IProbeSource<PhasedArrayProbe> transducerSource,
            IProbeSource<PhasedArrayProbe> wedgeSource)
        {
            // The transducer repository is created first; each repository constructor throws
            // ArgumentNullException on a null source, so either null source fails the
            // construction.
            InitializeProbeDataBase(transducerSource);
            InitializeWedgeDataBase(wedgeSource);
        }

        private void InitializeProbeDataBase(IProbeSource<PhasedArrayProbe> transducerSource)
        {
            TransducerRepository = new PhasedArrayTransducerRepository(transducerSource);
        }

        private void InitializeWedgeDataBase(IProbeSource<PhasedArrayProbe> wedgeSource)
        {
            WedgeRepository = new PhasedArrayWedgeRepository(wedgeSource);
        }
    }
}
