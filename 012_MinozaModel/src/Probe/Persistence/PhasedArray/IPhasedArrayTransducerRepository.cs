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
        /// retrieves phased array probes whose elements all fit in the given number of elements (each 0-based element number is less than it).
        /// </summary>
        /// <param name="elementCount">number of elements</param>
        /// <param name="serie">the serie to filter the data if any</param>
        /// <returns>identifiers of the compatible probes</returns>
        ICollection<ProbeIdentifier> GetWithElementCountLessThan(int elementCount, string serie);
    }
}
