/*
 * Wraps another axis and forwards its limits, binding and disposal unchanged, while mirroring
 * ratio conversions as 1 - ratio whenever Direction is neither LeftToRight nor TopToBottom.
 */
using System;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;

namespace Minoza.Model.Layout.Axes
{
    /// <summary>
    /// Global axis that can invert the insert direction
    /// </summary>
    internal sealed class InvertibleAxis : IInternalAxis
    {
        /// <summary>
        /// Receives every call this class does not change; it is disposed together with the
        /// wrapper.
        /// </summary>
        private readonly IInternalAxis _referenceAxis;

        public INumericProperty<double> Start => _referenceAxis.Start;
        public INumericProperty<double> Range => _referenceAxis.Range;
        public INumericProperty<double> End => _referenceAxis.End;
        public AxisType Type => _referenceAxis.Type;

        /// <summary>
        /// Read on each conversion, so changing it takes effect with the next call.
        /// </summary>
        public Direction Direction { get; set; }

        public InvertibleAxis(IInternalAxis referenceAxis)
        {
            _referenceAxis = referenceAxis ?? throw new ArgumentNullException(nameof(referenceAxis));
        }

        public bool IsValueInAxis(double value)
        {
            return _referenceAxis.IsValueInAxis(value);
        }
        
        public double ConvertValueToRatio(double position)
        {
            // The reference converts first and the result is then mirrored; for an inverted
            // direction a ratio of 0.2 becomes 0.8.
            var isInvertedDirection = IsDirectionInverted();
            var ratio = _referenceAxis.ConvertValueToRatio(position);
            if(isInvertedDirection)
            {
                ratio = InvertRatio(ratio);
            }

            return ratio;
        }

        public double ConvertRatioToValue(double ratio)
        {
            // Mirroring happens before the reference converts, which undoes ConvertValueToRatio
            // for the same direction.
            if(IsDirectionInverted())
            {
                ratio = InvertRatio(ratio);
            }

            return _referenceAxis.ConvertRatioToValue(ratio);
        }

        /// <inheritdoc />
        public void BindStart(INumericProperty<double> start)
        {
            _referenceAxis.BindStart(start);
        }

        /// <inheritdoc />
        public void BindRange(INumericProperty<double> range)
        {
            _referenceAxis.BindRange(range);
        }

        /// <inheritdoc />
        public void BindAll(INumericProperty<double> start, INumericProperty<double> range)
        {
            _referenceAxis.BindAll(start, range);
        }

        /// <inheritdoc />
        public void UnbindAll()
        {
            _referenceAxis.UnbindAll();
        }

        public void Dispose()
        {
            _referenceAxis.Dispose();
        }

        private bool IsDirectionInverted()
        {
            // Any value besides the two named directions, including a default or unknown one,
            // counts as inverted.
            return Direction != Direction.LeftToRight && Direction != Direction.TopToBottom;
        }

        private static double InvertRatio(double ratio)
        {
            return 1.0 - ratio;
        }
    }
}
