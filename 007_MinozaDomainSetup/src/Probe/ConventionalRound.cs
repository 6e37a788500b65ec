/*
 * Round conventional transducer of a Probe: central frequency, diameter and element list.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Probe
{
    public class ConventionalRound
    {
        public double centralFrequency { get; set; }
        public double diameter { get; set; }
        public List<Element> elements { get; set; }
    }
}
