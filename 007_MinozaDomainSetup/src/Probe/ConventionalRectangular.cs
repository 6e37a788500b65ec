/*
 * Rectangular conventional transducer of a Probe: central frequency, length, width and element
 * list.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Probe
{
    public class ConventionalRectangular
    {
        public double centralFrequency { get; set; }
        public double length { get; set; }
        public double width { get; set; }
        public List<Element> elements { get; set; }
    }
}
