/*
 * Linear phased-array transducer of a Probe: frequency, elements, and a primary and a secondary
 * Axis.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Probe
{
    public class PhasedArrayLinear
    {
        public double centralFrequency { get; set; }
        public List<Element> elements { get; set; }
        public Axis primaryAxis { get; set; }
        public Axis secondaryAxis { get; set; }
    }
}
