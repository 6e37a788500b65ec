/*
 * Holds an axis indicator's fixed color and a numeric position property. The property's getter and
 * setter closures read and write the private _positionValue field, so that field is the position's
 * only storage.
 */
namespace Minoza.Model.Layout.Axes
{
    using Minoza.Model.Tool;
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Indicator for an axis
    /// </summary>
    internal sealed class AxisIndicator : IAxisIndicator
    {
        private readonly SimpleNumericProperty<double> _position;
        /// <summary>
        /// Storage for Position; it stays 0 until a value is written through the property.
        /// </summary>
        private double _positionValue;

        public AxisIndicator(Color color)
        {
            Color = color;

            _position = new SimpleNumericProperty<double>(
                () => _positionValue,
                value => _positionValue = value,
                null,
                null,
                () => false,
                new UnitParameters<double>());
        }

        /// <inheritdoc />
        public Color Color { get; }

        public INumericProperty<double> Position => _position;
    }
}
