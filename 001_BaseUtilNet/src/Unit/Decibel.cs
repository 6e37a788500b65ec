/*
 * Converts between amplitude ratios and decibel gains using 20 * log10 of the ratio, its inverse,
 * and a gain correction toward a target amplitude.
 */
using System;

namespace BaseUtil.Net.Unit
{
    public class Decibel
    {
        public static double CalculateNewGainToTargetAmplitude(double currentGain, double currentAmplitude, double targetAmplitude)
        {
            // E.g. gain 3, amplitude 0.5 and target 1 give 3 + 20 * log10(2), about 9.02 dB.
            return currentGain + 20 * System.Math.Log10(targetAmplitude / currentAmplitude);
        }

        public static double CalculateGain(double currentAmplitude, double referenceAmplitude)
        {
            return 20 * System.Math.Log10(currentAmplitude / referenceAmplitude);
        }

        public static double CalculateGain(double amplitudeRatio)
        {
            return 20 * System.Math.Log10(amplitudeRatio);
        }

        public static double CalculateAmplitude(double gain, double referenceAmplitude)
        {
            return referenceAmplitude * System.Math.Pow(10, gain / 20);
        }
    }
}
