/*
 * Array transducer data: a model, a frequency, and an element list that starts as null.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Probe
{
    public class TransducerRectangularArray
    {
        public string model { get; set; }
        public double frequency { get; set; }
        public List<Element> elements { get; set; }
    }
}
