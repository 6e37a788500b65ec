using Minoza.BusinessCore.PhasedArray;
using System.Collections.Generic;

namespace Minoza.Model.Probe.Persistence.PhasedArray
{
    /// <summary>
    /// Phased-array transducer repository with a filter on the element count.
    /// </summary>
    public interface IPhasedArrayTransducerRepository : IProbeSource<PhasedArrayProbe>
    {
        /// <summary>
        /// retrieves phased array probes where their number of elements is less than the given number of elements.
        /// </summary>
        /// <param name="elementCount">number of elements</param>
        /// <param name="serie">the serie to filter the data if any</param>
        /// <returns>identifiers of the compatible probes</returns>
        ICollection<ProbeIdentifier> GetWithElementCountLessThan(int elementCount, string serie);
    }
}
