using BaseUtil.Net.Math;
using System;

namespace Minoza.Model.Tool.Converter
{
    /// <summary>
    ///     Class for converting a [start..start + range] interval to a [0..1] ratio.
    /// </summary>
    internal sealed class RatioConverter
    {
        /// <summary>
        /// Defaults to 0 and 0, so Convert divides by zero until SetConversionRange is called;
        /// float division then yields infinity or NaN rather than throwing.
        /// </summary>
        private float _start;
        private float _range;

        private float _minimumRatio;
        private float _maximumRatio;

        /// <summary>
        /// Holds either ConvertNoClipping or ConvertAndClip, so the clipping choice is made once
        /// per toggle instead of on every conversion.
        /// </summary>
        private Func<float, float> _convert;

        public RatioConverter()
        {
            DisableClipping();
        }

        /// <summary>
        ///     Sets the range.
        /// </summary>
        /// <param name="start">The range's starting point.</param>
        /// <param name="range">The range.</param>
        public void SetConversionRange(float start, float range)
        {
            _start = start;
            _range = range;
        }

        /// <summary>
        ///     Disables clipping on the output ratio.
        /// </summary>
        public void DisableClipping()
        {
            _convert = ConvertNoClipping;
        }

        /// <summary>
        ///     Enables clipping on the output ratio.
        /// </summary>
        /// <param name="minimumRatio">The minimum value of the output ratio. Default is 0.</param>
        /// <param name="maximumRatio">The maximum value of the output ratio. Default is 1.</param>
        public void EnableClipping(float minimumRatio = 0.0f, float maximumRatio = 1.0f)
        {
            // The bounds are kept after DisableClipping, but they are only read while clipping is
            // enabled.
            _minimumRatio = minimumRatio;
            _maximumRatio = maximumRatio;
            _convert = ConvertAndClip;
        }

        /// <summary>
        ///     Converts a value of the source interval to the [0..1] interval.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The new value.</returns>
        public float Convert(float value)
        {
            return _convert(value);
        }

        /// <summary>
        /// Example: start 10, range 40 maps 30 to (30 - 10) / 40 = 0.5, and 50 to 1.0; values
        /// outside the interval give ratios below 0 or above 1.
        /// </summary>
        private float ConvertNoClipping(float value)
        {
            return (value - _start) / _range;
        }

        private float ConvertAndClip(float value)
        {
            return Clipping.Clip(ConvertNoClipping(value), _minimumRatio, _maximumRatio);
        }
    }
}
