/*
 * One beam: its angles, ascan window, beam delay and gain offset, a Tcg curve, the Pulse and
 * Receive entries giving element ids with delays, and a sumGain value.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class Beam
    {
        public uint id { get; set; }
        public double skewAngle { get; set; }
        public double refractedAngle { get; set; }
        public double ascanStart { get; set; }
        public double ascanLength { get; set; }
        public double beamDelay { get; set; }
        public double gainOffset { get; set; }
        public Tcg tcg { get; set; }
        public List<Pulse> pulsers { get; set; }
        public List<Receive> receivers { get; set; }
        public double sumGain { get; set; }
    }
}
