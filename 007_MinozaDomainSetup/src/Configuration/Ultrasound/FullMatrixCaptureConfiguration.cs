/*
 * Data holder for one full matrix capture setup: pulse width and pulser frequency, an envelope
 * flag, the probe assembly and transducer ids, lists of pulse and receive ids, and the ascan start
 * and length.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Configuration.Ultrasound
{
    public class FullMatrixCaptureConfiguration
    {
        public uint id { get; set; }
        public double pulseWidth { get; set; }
        public double pulserFrequency { get; set; }
        public bool envelopEnabled { get; set; }
        public uint probeAssemblyId { get; set; }
        public uint transducerId { get; set; }
        public List<uint> pulses { get; set; }
        public List<uint> receives { get; set; }
        public double ascanStart { get; set; }
        public double ascanLength { get; set; }
    }
}
