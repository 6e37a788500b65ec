/*
 * Pulse settings of a Ut group: width, voltage and polarity.
 */
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.Group
{
    public class utPulse
    {
        public double width { get; set; }
        public double voltage { get; set; }
        public PulsePolarity polarity { get; set; }
    }
}
