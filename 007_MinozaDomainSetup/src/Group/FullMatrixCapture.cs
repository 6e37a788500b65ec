/*
 * Full matrix capture group: data encoding and probe ids, a utPulse, pulser and digitizing
 * frequencies, TfmElement lists for pulsers and receivers, and TfmDescription entries.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class FullMatrixCapture
    {
        public uint dataEncodingId { get; set; }
        public uint probeId { get; set; }
        public utPulse pulse { get; set; }
        public double pulserFrequency { get; set; }
        public double digitizingFrequency { get; set; }
        public List<TfmElement> pulsers { get; set; }
        public List<TfmElement> receivers { get; set; }
        public List<TfmDescription> tfmDescriptions { get; set; }
    }
}
