/*
 * Pulse beam formation: wave mode and velocity, start and stop angles with an angle quantity, and
 * the list of PulseBeam entries.
 */
using Minoza.Domain.Setup.Enums;
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class PulseBeamsFormation
    {
        public WaveType waveMode { get; set; }
        public double velocity { get; set; }
        public double startAngle { get; set; }
        public double stopAngle { get; set; }
        public int quantityAngle { get; set; }
        public List<PulseBeam> pulseBeams { get; set; }
    }
}
