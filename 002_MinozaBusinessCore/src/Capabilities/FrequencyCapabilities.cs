/*
 * Holds a frequency range and its step, always stored in hertz whatever unit they arrive in, plus
 * a helper that turns a pulse width into a frequency snapped to a resolution.
 */
using System;

using BaseUtil.Net.Unit;

namespace Minoza.BusinessCore.Capabilities
{
    public class FrequencyCapabilities
    {
        public double Resolution { get; }

        public double Minimum { get; }

        public double Maximum { get; }

        /// <summary>
        /// The same unit factor scales all three values, so callers may pass megahertz, as
        /// CreateDeviceIndependentCapabilities does.
        /// </summary>
        public FrequencyCapabilities(double minimum, double maximum, double resolution, UnitType unit = UnitType.Hertz)
        {
            double conversionFactor = UnitUtils.GetConversionFactor(unit, UnitType.Hertz);

            Minimum = minimum * conversionFactor;
            Maximum = maximum * conversionFactor;
            Resolution = resolution * conversionFactor;
        }

        /// <summary>
        /// Rounds 0.5 / pulseWidth to a whole number, then subtracts the remainder to step down to
        /// a multiple of the resolution: pulse width 3e-7 with resolution 10000 gives 1666667, then
        /// 1660000. A zero pulse width makes the result NaN.
        /// </summary>
        public static double PulseWidthToFrequency(double pulseWidth, double frequencyResolution)
        {
            var approximateFrequency = Math.Round(0.5 / pulseWidth, 0);
            var approximateFrequencyModulo = approximateFrequency % frequencyResolution;
            var frequency = approximateFrequency - approximateFrequencyModulo;

            return frequency;
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}, {2}", Minimum, Maximum, Resolution);
        }

        public static FrequencyCapabilities CreateDeviceIndependentCapabilities()
        {
            const double MINIMUM_AVAILABLE_FREQUENCY_IN_MHZ = 0.1;
            const double MAXIMUM_AVAILABLE_FREQUENCY_IN_MHZ = 30.0;
            const double FREQUENCY_RESOLUTION_IN_MHZ = 0.01;
            return new FrequencyCapabilities(MINIMUM_AVAILABLE_FREQUENCY_IN_MHZ, MAXIMUM_AVAILABLE_FREQUENCY_IN_MHZ, FREQUENCY_RESOLUTION_IN_MHZ, UnitType.Megahertz);
        }
    }
}
