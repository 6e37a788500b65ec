/*
 * TfmDescription data: id and name, gain and reference values, a rectangular imaging grid, pulser
 * and receiver id lists for fmc or plane wave capture, a path name, a wave set, a band pass
 * filter, gain-mapped columns, a signal source and a software process.
 */
using Minoza.Domain.Setup.Enums;
using Minoza.Domain.Setup.Group.Ultrasound;
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class TfmDescription
    {
        public uint id { get; set; }
        public string name { get; set; }
        public double gain { get; set; }
        public double referenceAmplitude { get; set; }
        public double referenceGain { get; set; }
        public RectangularGrid rectangularGrid { get; set; }
        public List<int> fmcPulserIds { get; set; }
        public List<int> fmcReceiverIds { get; set; }
        public List<uint> planeWaveCapturePulserBeamIds { get; set; }
        public string pathName { get; set; }
        public WaveSets waveSet { get; set; }
        public Filter digitalBandPassFilter { get; set; }
        public List<Columns> columns { get; set; }
        public SignalSource signalSource { get; set; }
        public TfmSoftwareProcess softwareProcess { get; set; }
    }
}
