/*
 * Reads, once at construction, the inputs for TFM amplitude fidelity from a context group. These
 * are the computation zone, the pulser frequency and envelope flag of the group's full matrix
 * capture settings, and one acoustic velocity. The velocity is taken from the group's
 * per-wave-type velocities, chosen by which wave types appear in transmission or reception.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    internal class TFMAmplitudeFidelityParams
    {
        public ITotalFocusingMethodComputationZone ComputationZone { get; }
        public double ProbeFrequency { get; }
        public double Velocity { get; }
        public bool TFMEnvelopeEnabled { get; }

        public TFMAmplitudeFidelityParams(ITotalFocusingMethodContextGroup tfmContextGroup)
        {
            ComputationZone = tfmContextGroup.ComputationZone;

            ProbeFrequency =
                tfmContextGroup.FullMatrixCaptureSettings.Value.PulserFrequency.Value;

            Velocity = GetAcousticWaveVelocity(tfmContextGroup.Velocities, tfmContextGroup.WaveTypesInReception,
                tfmContextGroup.WaveTypesInTransmission);

            TFMEnvelopeEnabled = tfmContextGroup.FullMatrixCaptureSettings.Value.TFMEnvelopeEnabled;
        }

        /// <summary>
        /// Longitudinal velocity is used when either direction lists it and a longitudinal entry
        /// exists. Otherwise the shear entry is read without a presence check. Example: reception
        /// {Shear} and transmission {Longitudinal} with both velocities present gives the
        /// longitudinal total velocity; with only a shear entry present, it gives the shear one.
        /// </summary>
        private static double GetAcousticWaveVelocity(IReadOnlyDictionary<WaveType, IVelocity> velocities,
            IEnumerable<WaveType> waveTypesInReception, IEnumerable<WaveType> waveTypesInTransmission)
        {
            if (waveTypesInReception.Any(t => t == WaveType.Longitudinal) ||
                waveTypesInTransmission.Any(t => t == WaveType.Longitudinal))
            {
                if (velocities.ContainsKey(WaveType.Longitudinal))
                {
                    return velocities[WaveType.Longitudinal].TotalVelocity.Value;
                }
            }

            return velocities[WaveType.Shear].TotalVelocity.Value;
        }
    }
}
