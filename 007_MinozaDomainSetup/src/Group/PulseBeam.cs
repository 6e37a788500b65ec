/*
 * One pulse beam: an id, a refracted angle, and per-element pulser delays as Pulse entries.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class PulseBeam
    {
        public uint id { get; set; }
        public double refractedAngle { get; set; }
        public List<Pulse> pulserDelays { get; set; }
    }
}
