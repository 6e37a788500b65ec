/*
 * Rescales a transformation matrix into the current display distance unit by premultiplying it
 * with a unit matrix built from a fixed source length unit. The unit matrix is computed in the
 * constructor. It is rebuilt whenever the global distance unit's Value property changes, and
 * Changed is then raised so bound consumers re-read converted values. Dispose must be called to
 * detach from that global event, which otherwise keeps this converter referenced.
 */
using System;
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;

namespace Minoza.Model.Tool
{
    public sealed class DistanceTransformationMatrixConverter : IValueConverter<TransformationMatrix>, IDisposable
    {
        private readonly UnitType _unitFrom;
        private TransformationMatrix _unitTransformationMatrix;
        public event EventHandler Changed;

        public DistanceTransformationMatrixConverter(UnitType unitFrom)
        {
            // Only length units are accepted, because the matrix scales distances; any other
            // category throws before the global subscription is made.
            if (UnitUtils.GetUnitTypeCategory(unitFrom) != UnitCategory.Length)
            {
                throw new ArgumentException("Invalid unit type for length transformation matrix.");
            }
            _unitFrom = unitFrom;
            _unitTransformationMatrix = MatrixUtils.CreateDisplayUnitTransformationMatrix(_unitFrom);
            Units.Instance.DistanceUnitType.PropertyChanged += OnDistanceUnitTypePropertyChanged;
        }

        public TransformationMatrix Convert(TransformationMatrix value)
        {
            if (value == null)
            {
                return null;
            }

            return _unitTransformationMatrix * value;
        }

        public TransformationMatrix ConvertBack(TransformationMatrix value)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            Units.Instance.DistanceUnitType.PropertyChanged -= OnDistanceUnitTypePropertyChanged;
        }

        private void OnDistanceUnitTypePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                _unitTransformationMatrix = MatrixUtils.CreateDisplayUnitTransformationMatrix(_unitFrom);
                Changed?.Invoke(this, null);
            }
        }
    }
}
