/*
 * Keeps a cap bead's height and width in millimetre bounded values backed by fields of this class.
 * Each setter stores the value and then raises GeometryChanged, so the owner can react to edits.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// Height and width of a cap bead; every change is reported through GeometryChanged.
    /// </summary>
    public class WeldCap : IWeldCap
    {
        /// <summary>
        /// Both sizes are bounded by the same range, 0 to 1000000 millimetres.
        /// </summary>
        public const double MinimalSize = 0.0;
        public const double MaximalSize = 1000000.0;

        /// <summary>
        /// The bounded values read these fields through their getters, so the fields hold the
        /// current sizes.
        /// </summary>
        private double _heightValue;
        private double _widthValue;
        private readonly BoundedValue<double> _height;
        private readonly BoundedValue<double> _width;

        internal event Action GeometryChanged;

        public IBoundedValue<double> Height => _height;

        public IBoundedValue<double> Width => _width;

        internal WeldCap(double height, double width, bool readOnly)
        {
            _heightValue = height;
            // The read-only flag is fixed at construction for both values.
            _height = new BoundedValueBuilder<double>()
                .SetValue(() => _heightValue, SetHeight)
                .SetFullBoundary(MinimalSize, MaximalSize)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            _widthValue = width;
            _width = new BoundedValueBuilder<double>()
                .SetValue(() => _widthValue, SetWidth)
                .SetFullBoundary(MinimalSize, MaximalSize)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();
        }

        /// <summary>
        /// The event fires after the field is updated, so a handler that reads Height sees the new
        /// value.
        /// </summary>
        private void SetHeight(double height)
        {
            _heightValue = height;
            GeometryChanged?.Invoke();
        }

        private void SetWidth(double width)
        {
            _widthValue = width;
            GeometryChanged?.Invoke();
        }
    }
}
