/*
 * Data holder for a total focusing method setup: the device and source configuration ids, the
 * computation zone, pulse and receive id lists, the inspection technique, gain values,
 * longitudinal and transversal velocities, wave types for transmission and reception, and dataset
 * paths.
 */
using System.Collections.Generic;
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.Configuration.Ultrasound
{
    public class TotalFocusingMethodConfiguration
    {
        public uint deviceId { get; set; }
        public double indexOffset { get; set; }
        public ComputationZone computationZone { get; set; }
        public uint configSourceId { get; set; }
        public List<uint> pulseIds { get; set; }
        public List<uint> receiveIds { get; set; }
        public InspectionTechnique inspectionTechnique { get; set; }
        public double gain { get; set; }
        /// <summary>
        /// A plain flag stored next to referenceGain; the class does not enforce any link between
        /// the two.
        /// </summary>
        public bool hasAReferenceGain { get; set; }
        public double referenceGain { get; set; }
        public bool envelopeEnabled { get; set; }
        public double longitudinalVelocity { get; set; }
        public double transversalVelocity { get; set; }
        public List<WaveType> waveTypesInTransmission { get; set; }
        public List<WaveType> waveTypesInReception { get; set; }
        public double analysisGain { get; set; }
        public DatasetPaths datasetPaths { get; set; }
    }
}
