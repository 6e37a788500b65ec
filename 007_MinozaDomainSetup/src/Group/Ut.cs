/*
 * Conventional ultrasound settings held by a Group's ut property: three Conventional
 * configurations, wave mode, timing, pulse, filter, gates, gains, calibration states, TCG and
 * software processing.
 */
using Minoza.Domain.Setup.Enums;
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class Ut
    {
        /// <summary>
        /// An id, not an object reference; nothing in this class checks that a matching data
        /// encoding exists.
        /// </summary>
        public uint dataEncodingId { get; set; }
        public Conventional tofd { get; set; }
        public Conventional pulseEcho { get; set; }
        public Conventional pitchCatch { get; set; }
        public WaveType waveMode { get; set; }
        public double velocity { get; set; }
        public double refractedAngle { get; set; }
        public double ascanStart { get; set; }
        public double ascanLength { get; set; }
        public double digitizingFrequency { get; set; }
        public double highAmplitude { get; set; }
        public utPulse pulse { get; set; }
        public int averagingFactor { get; set; }
        public Filter digitalBandPassFilter { get; set; }
        /// <summary>
        /// The lists here stay null until set, because this class creates none of them.
        /// </summary>
        public List<GateAttributsInCommon> gates { get; set; }
        public double gain { get; set; }
        public double wedgeDelay { get; set; }
        public UltrasoundMode ultrasoundMode { get; set; }
        public double referenceAmplitude { get; set; }
        public List<CalibrationStates> calibrationStates { get; set; }
        public double referenceGain { get; set; }
        public RectificationType rectification { get; set; }
        /// <summary>
        /// Nullable, unlike the other doubles, so a missing smoothing filter can be told apart from
        /// a value of zero.
        /// </summary>
        public double? smoothingFilter { get; set; }
        public SoftwareProcess softwareProcess { get; set; }
        public Tcg tcg { get; set; }
        public uint ascanCompressionFactor { get; set; }
    }
}
