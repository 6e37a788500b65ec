/*
 * Settings for a PaUt group in one data holder: the data encoding id, pulseEcho and pitchCatch
 * specializations, wave mode and velocity, focusing, beams and gates, gain and reference values,
 * wedge delay, utPulse, averaging, filtering, ascan synchronization, rectification, digitizing
 * frequency, ultrasound mode, calibration states, software process, compression factor and law
 * file.
 */
using Minoza.Domain.Setup.Enums;
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class PaUt
    {
        public uint dataEncodingId { get; set; }
        /// <summary>
        /// Two PaUtSpecialization slots, pulseEcho and pitchCatch; either reference may be left
        /// null.
        /// </summary>
        public PaUtSpecialization pulseEcho { get; set; }
        public PaUtSpecialization pitchCatch { get; set; }
        public WaveType waveMode { get; set; }
        public double velocity { get; set; }
        public Focusing focusing { get; set; }
        public List<Beam> beams { get; set; }
        public List<GateAttributsInCommon> gates { get; set; }
        public double gain { get; set; }
        public double wedgeDelay { get; set; }
        public double referenceAmplitude { get; set; }
        public double referenceGain { get; set; }
        public utPulse pulse { get; set; }
        public int averagingFactor { get; set; }
        public Filter digitalBandPassFilter { get; set; }
        /// <summary>
        /// Nullable, unlike most numbers here, so a smoothing value that was never set stays null.
        /// </summary>
        public double? smoothingFilter { get; set; }
        public SynchronizationMode ascanSynchroMode { get; set; }
        public double highAmplitude { get; set; }
        public RectificationType rectification { get; set; }
        public double digitizingFrequency { get; set; }
        public UltrasoundMode ultrasoundMode { get; set; }
        public List<CalibrationStates> calibrationStates { get; set; }
        public SoftwareProcess softwareProcess { get; set; }
        public uint ascanCompressionFactor { get; set; }
        public LawFile lawFile { get; set; }
    }
}
