/*
 * Amplitude helpers: one scales an amplitude by a percentage with a fixed cap, and the others
 * remove a decibel gain from a C-scan amplitude when reference gain is active.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.Model.Reading
{
    internal static class ReadingCalculationsUtils
    {
        private const double PercentageModeMaxValue = 800;

        internal static double GetAmplitudeBasedOnPercentageMode(double baseAmplitude, double percentMode)
        {
            // Base 50 at 200 percent gives 100, while base 500 at 200 percent gives 1000, which is
            // capped to 800.
            return Math.Min(baseAmplitude * percentMode / 100, PercentageModeMaxValue);
        }

        internal static double ApplyGainCorrectionToCScanAmplitude(double cscanAmplitudeValue, double gainCorrection)
        {
            if (Comparison.AreNotEqual(gainCorrection, 0, double.Epsilon))
            {
                // Converts decibels to a linear factor: a gain of 6 multiplies by 10^-0.3, about
                // 0.501, so 100 becomes about 50.1. A gain of 0 skips the step.
                cscanAmplitudeValue = cscanAmplitudeValue * Math.Pow(10, -gainCorrection / 20);
            }
            return cscanAmplitudeValue;
        }

        internal static double GetGainCorrection(bool isReferenceGainActivated, double adjustmentGain)
        {
            // Zero disables the correction in ApplyGainCorrectionToCScanAmplitude, leaving the
            // amplitude unchanged.
            if (!isReferenceGainActivated)
            {
                return 0;
            }
            return adjustmentGain;
        }
    }
}
