/*
 * Plane wave capture group: data encoding and probe ids, a utPulse, pulser and digitizing
 * frequencies, a pulse beams formation instead of a pulser element list, receiver TfmElement
 * entries and TfmDescription entries.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class PlaneWaveCapture
    {
        public uint dataEncodingId { get; set; }
        public uint probeId { get; set; }
        public utPulse pulse { get; set; }
        public double pulserFrequency { get; set; }
        public double digitizingFrequency { get; set; }
        public PulseBeamsFormation pulseBeamsFormation { get; set; }
        public List<TfmElement> receivers { get; set; }
        public List<TfmDescription> tfmDescriptions { get; set; }
    }
}
