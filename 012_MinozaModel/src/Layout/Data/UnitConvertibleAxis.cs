using System;
using BaseUtil.Net.Unit;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// Presents an axis in another unit; the values are converted when read, so changes of the
    /// wrapped axis are followed.
    /// </summary>
    internal sealed class UnitConvertibleAxis : IAxis, IDisposable
    {
        private readonly IAxis _axis;

        public UnitType Unit { get; }

        public double Start => _axis.Start.Convert(_axis.Unit, Unit);

        public double End => _axis.End.Convert(_axis.Unit, Unit);

        public double Range => _axis.Range.Convert(_axis.Unit, Unit);

        public UnitConvertibleAxis(IAxis axis, UnitType unit)
        {
            _axis = axis ?? throw new ArgumentNullException(nameof(axis));
            Unit = unit;
        }

        /// <summary>
        /// The wrapped axis is not owned, so nothing is released.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
