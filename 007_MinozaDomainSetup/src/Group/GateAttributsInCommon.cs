/*
 * Gate settings: id and name, whether it produces cscan data, placement, peak and time detection,
 * threshold polarity and value, synchronization, and timing held both as nullable single start and
 * length values and as start and length lists.
 */
using Minoza.Domain.Setup.Enums;
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class GateAttributsInCommon
    {
        public uint id { get; set; }
        public string name { get; set; }
        public bool produceCscanData { get; set; }
        public GatePlacement geometry { get; set; }
        public PeakDetection peakDetection { get; set; }
        public TimeDetection timeSelection { get; set; }
        public ThresholdPolarity thresholdPolarity { get; set; }
        public Synchronization synchronization { get; set; }
        public double? start { get; set; }
        public double? length { get; set; }
        public List<double> starts { get; set; }
        public List<double> lengths { get; set; }
        public double threshold { get; set; }
    }
}
