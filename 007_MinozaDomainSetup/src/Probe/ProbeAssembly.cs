/*
 * Plain mutable data holder for a probe assembly: id, name, mounting orientation, and slots for
 * array and conventional transducers and wedges, all starting null and never checked here for
 * consistency.
 */
using Minoza.Domain.Setup.Enums;
using Minoza.Domain.Setup.Wedge;

namespace Minoza.Domain.Setup.Probe
{
    public class ProbeAssembly
    {
        public uint id { get; set; }
        public string name { get; set; }
        public MountingOrientation mountingOrientation { get; set; }

        // Transducers
        public TransducerRectangularArray transducerRectangularArray { get; set; }

        // Wedge
        public WedgeRectangularArray wedgeRectangularArray { get; set; }

        // Transducer
        public TransducerConventional transducerConventional { get; set; }

        // Wedge
        public WedgeConventional wedgeConventional { get; set; }
    }
}
