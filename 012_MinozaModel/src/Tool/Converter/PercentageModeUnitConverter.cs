/*
 * Scales values by a percentage that it reads through a callback on every call, so a changed
 * percentage applies at once.
 */
using System;

namespace Minoza.Model.Tool.Converter
{
    /// <summary>
    /// Converter that supports changing between percentage mode and a fixed unit mode.
    /// </summary>
    internal class PercentageModeUnitConverter
    {
        private readonly Func<double> _percentageModeGetter;

        public PercentageModeUnitConverter(Func<double> percentageModeGetter)
        {
            _percentageModeGetter = percentageModeGetter;
        }

        public double Convert(double value)
        {
            return value * GetMultiplier();
        }

        public double ConvertBack(double value)
        {
            return value / GetMultiplier();
        }

        /// <summary>
        /// For a getter returning 50 the multiplier is 0.5, so Convert(10) gives 5 and
        /// ConvertBack(5) gives 10.
        /// </summary>
        private double GetMultiplier()
        {
            return _percentageModeGetter() / 100.0;
        }
    }
}
