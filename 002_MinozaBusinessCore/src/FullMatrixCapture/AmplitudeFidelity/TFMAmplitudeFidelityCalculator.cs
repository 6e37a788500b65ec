/*
 * Computes the TFM amplitude fidelity in dB from the computation-zone grid steps, and the inverse:
 * the grid step that yields a required fidelity. The params type gathers the zone, pulser
 * frequency, one chosen velocity, the envelope flag and the mode from a context group. The
 * amplitude model is a Lorentzian in half the grid-cell diagonal, with a scale parameter derived
 * from velocity and frequency, optionally multiplied by a cosine term. The forward path goes from
 * the diagonal to an amplitude and then to -20·log10|amplitude|. The inverse path goes from dB to
 * an amplitude and then to a diagonal, solved in closed form or, when the cosine applies, by
 * bisection followed by Newton iterations, and finally to a step.
 */
using System;
using System.Linq;
using Minoza.Model.UltrasoundTechnology;

using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.FullMatrixCapture.AmplitudeFidelity
{
    /// <summary>
    /// Frequency, velocity, envelope flag and mode are read once in the constructor; only the
    /// computation zone is kept as a reference and read again at calculation time.
    /// </summary>
    internal class TFMAmplitudeFidelityParams
    {
        public ITotalFocusingMethodComputationZone ComputationZone { get; }

        public double ProbeFrequency { get; }

        public double Velocity { get; }

        public bool TFMEnvelopeEnabled { get; }

        public Model.UltrasoundTechnology.TotalFocusingMethod.TfmMode TfmMode { get; }

        public TFMAmplitudeFidelityParams(ITotalFocusingMethodContextGroup tfmContextGroup)
        {
            ComputationZone = tfmContextGroup.ComputationZone;
            ProbeFrequency = tfmContextGroup.FullMatrixCaptureSettings.PulserFrequency.Value;
            Velocity = GetAcousticWaveVelocity(tfmContextGroup.Velocities, tfmContextGroup.WaveTypesInReception, tfmContextGroup.WaveTypesInTransmission);
            TFMEnvelopeEnabled = tfmContextGroup.IsEnvelopeEnabled;
            TfmMode = tfmContextGroup.TfmMode;
        }

        /// <summary>
        /// Longitudinal velocity is used when either direction includes a longitudinal wave and the
        /// dictionary has an entry for it; in every other case the shear entry is used, so it must
        /// then be present.
        /// </summary>
        private static double GetAcousticWaveVelocity(System.Collections.Generic.IReadOnlyDictionary<WaveType, Specimen.IVelocity> velocities,
            System.Collections.Generic.IEnumerable<WaveType> waveTypesInReception, System.Collections.Generic.IEnumerable<WaveType> waveTypesInTransmission)
        {
            if (waveTypesInReception.Any(t => t == WaveType.Longitudinal) || waveTypesInTransmission.Any(t => t == WaveType.Longitudinal))
            {
                if (velocities.ContainsKey(WaveType.Longitudinal))
                {
                    return velocities[WaveType.Longitudinal].TotalVelocity.Value;
                }
            }

            return velocities[WaveType.Shear].TotalVelocity.Value;
        }
    }

    internal static class TFMAmplitudeFidelityCalculator
    {
        #region Constants

        private const double BW = 0.6;
        /// <summary>
        /// Newton stops once |Function| is at or below this value.
        /// </summary>
        private const double Precision = 1e-6;
        /// <summary>
        /// Upper bound on Newton steps; if it is reached, the last iterate is returned as is.
        /// </summary>
        private const uint MaxIterations = 100;

        #endregion

        /// <summary>
        /// Returns a positive dB loss whenever the modelled amplitude is below 1; for example,
        /// amplitude 0.5 gives about 6.02 dB.
        /// </summary>
        public static double CalculateAmplitudeFidelity(TFMAmplitudeFidelityParams afParams)
        {
            double gridResolution = CalculateGridResolutionFromComputationZone(afParams.ComputationZone);
            double scaleParameter = CalculateLorentzScaleParameter(afParams);
            return CalculateAmplitudeDeviationFromAmplitudeValue(CalculateAmplitudeValueFromGridResolution(gridResolution, scaleParameter, afParams));
        }

        /// <summary>
        /// Example without the cosine: a required 6.02 dB gives an amplitude of about 0.5, a
        /// diagonal of 2·s and a step of about 1.414·s, where s is the scale parameter.
        /// </summary>
        public static double CalculateStep(TFMAmplitudeFidelityParams afParams, double amplitudeFidelityRequired)
        {
            double amplitudeValue = CalculateAmplitudeValueFromAmplitudeDeviation(amplitudeFidelityRequired);
            double scaleParameter = CalculateLorentzScaleParameter(afParams);
            return CalculateStepFromGridResolution(CalculateGridResolutionFromAmplitudeValue(amplitudeValue, scaleParameter, afParams));
        }

        private static bool UseCosine(TFMAmplitudeFidelityParams afParams)
        {
            if (afParams.TfmMode == Model.UltrasoundTechnology.TotalFocusingMethod.TfmMode.Pci)
            {
                // The TFM HMC mode does not use cosine factor.
                return false;
            }
            return !afParams.TFMEnvelopeEnabled;
        }

        /// <summary>
        /// s = v·ln2 / (2π·BW·f); for example, v = 5900 and f = 5e6 give about 2.17e-4 in the units
        /// of v/f.
        /// </summary>
        private static double CalculateLorentzScaleParameter(TFMAmplitudeFidelityParams afParams)
        {
            return afParams.Velocity * Math.Log(2) / (2 * Math.PI * BW * afParams.ProbeFrequency);
        }

        private static double CalculateGridResolutionFromComputationZone(ITotalFocusingMethodComputationZone computationZone)
        {
            // Diagonal of one grid cell; steps of 0.3 and 0.4 give 0.5.
            return Math.Sqrt(Math.Pow(computationZone.IndexOffsetStep.Value, 2) + Math.Pow(computationZone.DepthOffsetStep.Value, 2));
        }

        private static double CalculateAmplitudeValueFromGridResolution(double gridResolution, double scaleParameter, TFMAmplitudeFidelityParams afParams)
        {
            // Lorentzian that equals 1 at zero resolution and 0.5 when resolution = 2·s; for
            // example, s = 0.2 and r = 0.4 give 0.04/0.08 = 0.5.
            double amplitudeValue = Math.Pow(scaleParameter, 2) / (Math.Pow(gridResolution / 2, 2) + Math.Pow(scaleParameter, 2));
            if (UseCosine(afParams))
            {
                // The cosine turns negative once r exceeds v/(2f), which is why the dB conversion
                // takes the absolute value.
                amplitudeValue *= Math.Cos(Math.PI * gridResolution * afParams.ProbeFrequency / afParams.Velocity);
            }
            return amplitudeValue;
        }

        private static double CalculateAmplitudeDeviationFromAmplitudeValue(double amplitudeValue)
        {
            // An amplitude of 0 gives positive infinity, because Log10(0) is negative infinity.
            return -20.0 * Math.Log10(Math.Abs(amplitudeValue));
        }

        private static double CalculateAmplitudeValueFromAmplitudeDeviation(double amplitudeDeviation)
        {
            // The sign of the input is ignored, so ±6 dB both map to about 0.501, and 0 dB maps to
            // 1.
            return Math.Pow(10, -Math.Abs(amplitudeDeviation) / 20.0);
        }

        /// <summary>
        /// The amplitude must lie in (0, 1] for the square root to be real; amplitude 1 gives a
        /// resolution of 0.
        /// </summary>
        private static double CalculateGridResolutionFromAmplitudeValue(double amplitudeValue, double scaleParameter, TFMAmplitudeFidelityParams afParams)
        {
            // Without the cosine the Lorentzian has an exact inverse, and with amplitude
            // 0.5 it gives twice the scale parameter.
            return UseCosine(afParams)
                ? CalculateGridResolutionFromAmplitudeValueWithCosine(amplitudeValue, scaleParameter, afParams)
                : 2 * scaleParameter * Math.Sqrt((1 - amplitudeValue) / amplitudeValue);
        }

        /// <summary>
        /// The zone's current diagonal seeds a bisection bracket; the bisection midpoint then
        /// starts Newton's method, which refines the root of Function.
        /// </summary>
        private static double CalculateGridResolutionFromAmplitudeValueWithCosine(double amplitudeValue, double scaleParameter, TFMAmplitudeFidelityParams afParams)
        {
            double gridResolution = CalculateGridResolutionFromComputationZone(afParams.ComputationZone);
            gridResolution = CalculateInitialGuessFromBisectionMethod(gridResolution, amplitudeValue, scaleParameter, afParams);
            // The loop body is empty: each Newton update r -= Function/FunctionDerivative happens
            // in the iterator section, and the loop ends on precision or on the iteration cap.
            for (uint i = 0; Math.Abs(Function(gridResolution, amplitudeValue, scaleParameter, afParams)) > Precision && i < MaxIterations; gridResolution -=
                Function(gridResolution, amplitudeValue, scaleParameter, afParams) / FunctionDerivative(gridResolution, amplitudeValue, scaleParameter, afParams), ++i)
            {
                ;
            }

            return gridResolution;
        }

        private static double CalculateInitialGuessFromBisectionMethod(double resolution, double amplitudeValue, double scaleParameter, TFMAmplitudeFidelityParams afParams)
        {
            double leftBoundary = 0;
            double rightBoundary = resolution;
            // Absolute bracket width at which bisection stops, in the same units as the
            // resolution.
            double step = 0.0001;
            // The left end stays 0, where Function equals 1 minus the target and so is not
            // negative; the right end doubles until the two ends no longer share a sign.
            while (Function(leftBoundary, amplitudeValue, scaleParameter, afParams) * Function(rightBoundary, amplitudeValue, scaleParameter, afParams) > 0.0)
            {
                rightBoundary *= 2;
            }

            while ((rightBoundary - leftBoundary) > step)
            {
                double mid = (leftBoundary + rightBoundary) / 2.0;
                // A sign change between left and mid keeps the root in the left half; otherwise,
                // including an exact zero product, the search moves right.
                if (Function(leftBoundary, amplitudeValue, scaleParameter, afParams) * Function(mid, amplitudeValue, scaleParameter, afParams) < 0)
                {
                    rightBoundary = mid;
                }
                else
                {
                    leftBoundary = mid;
                }
            }

            return (leftBoundary + rightBoundary) / 2.0;
        }

        /// <summary>
        /// The model amplitude with the cosine minus the target; its root is the resolution that
        /// gives the target amplitude.
        /// </summary>
        private static double Function(double resolution, double amplitudeValue, double scaleParameter, TFMAmplitudeFidelityParams afParams)
        {
            return Math.Pow(scaleParameter, 2) / (Math.Pow(resolution / 2, 2) + Math.Pow(scaleParameter, 2)) * Math.Cos(
                       Math.PI * resolution * afParams.ProbeFrequency / afParams.Velocity) -
                   amplitudeValue;
        }

        /// <summary>
        /// Analytic derivative of Function with respect to resolution: -s²·(2πf·D·sin + r·v·cos) /
        /// (2·v·D²), with D = (r/2)² + s²; the target drops out as a constant.
        /// </summary>
        private static double FunctionDerivative(double resolution, double amplitudeValue, double scaleParameter, TFMAmplitudeFidelityParams afParams)
        {
            return -Math.Pow(scaleParameter, 2) * (2 * Math.PI * afParams.ProbeFrequency * (Math.Pow(resolution / 2, 2) + Math.Pow(scaleParameter, 2)) *
                   Math.Sin(Math.PI * resolution * afParams.ProbeFrequency / afParams.Velocity) + resolution * afParams.Velocity * Math.Cos(
                       Math.PI * resolution * afParams.ProbeFrequency / afParams.Velocity)) / (2 * afParams.Velocity * Math.Pow(
                       Math.Pow(resolution / 2, 2) + Math.Pow(scaleParameter, 2), 2));
        }

        private static double CalculateStepFromGridResolution(double resolution)
        {
            // Inverts the diagonal for equal index and depth steps, since sqrt(2·step²) = step·√2;
            // a resolution of 0.5 gives about 0.354.
            return resolution / Math.Sqrt(2);
        }
    }
}
