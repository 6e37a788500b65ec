/*
 * Describes a counterbore slope by three editable dimensions (offset, width and height) and a
 * read-only slope angle derived from height and width. Each setter stores its backing field and
 * raises GeometryChanged, so a subscriber can rebuild its geometry. The width and height setters
 * also notify that the angle changed, because the angle getter recomputes from those fields on
 * every read. ExtractSetup copies only the three stored dimensions, since the angle can always be
 * recomputed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Specimen
{
    public class Counterbore : ICounterbore
    {
        /// <summary>
        /// All dimensions are zero, so the default slope angle comes out as 0 degrees through the
        /// NaN branch of GetSlopeAngle.
        /// </summary>
        public static readonly CounterboreSetup DefaultCounterbore = new CounterboreSetup
        {
            SlopeOffset = 0.0,
            SlopeWidth = 0.0,
            SlopeHeight = 0.0
        };

        public const double MinimalSlopeOffset = 0.0;
        public const double MaximalSlopeOffset = 1000000.0;

        public const double MinimalSlopeWidth = 0.0;
        public const double MaximalSlopeWidth = 1000000.0;

        public const double MinimalSlopeHeight = 0.0;
        public const double MaximalSlopeHeight = 1000000.0;

        /// <summary>
        /// The angle range matches what GetSlopeAngle can return for non-negative height and width:
        /// 0 up to 90 degrees when the width is zero.
        /// </summary>
        public const double MinimalSlopeAngle = 0.0;
        public const double MaximalSlopeAngle = 90.0;

        /// <summary>
        /// Backing fields read by the value getters and written only through the Set methods.
        /// </summary>
        private double _slopeOffsetValue;
        private double _slopeWidthValue;
        private double _slopeHeightValue;

        private readonly BoundedValue<double> _slopeOffset;
        public IBoundedValue<double> SlopeOffset
        {
            get { return _slopeOffset; }
        }

        private readonly BoundedValue<double> _slopeWidth;
        public IBoundedValue<double> SlopeWidth
        {
            get { return _slopeWidth; }
        }

        private readonly BoundedValue<double> _slopeHeight;
        public IBoundedValue<double> SlopeHeight
        {
            get { return _slopeHeight; }
        }

        private readonly BoundedValue<double> _slopeAngle;
        public IBoundedValue<double> SlopeAngle
        {
            get { return _slopeAngle; }
        }

        public Counterbore(bool readOnly = true)
            : this(DefaultCounterbore, readOnly)
        {
        }

        /// <summary>
        /// ExtractSetup maps null to null, and the chained constructor then dereferences the setup,
        /// so a null counterbore cannot be used here.
        /// </summary>
        public Counterbore(ICounterbore counterbore, bool readOnly = true)
            : this(ExtractSetup(counterbore), readOnly)
        {
        }

        internal Counterbore(CounterboreSetup counterboreSetup, bool readOnly = true)
        {
            _slopeOffsetValue = counterboreSetup.SlopeOffset;
            _slopeOffset = new BoundedValueBuilder<double>(System.Reflection.MethodBase.GetCurrentMethod().Name)
                .SetValue(
                    () => _slopeOffsetValue,
                    SetSlopeOffset)
                .SetFullBoundary(MinimalSlopeOffset, MaximalSlopeOffset)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            _slopeWidthValue = counterboreSetup.SlopeWidth;
            _slopeWidth = new BoundedValueBuilder<double>(System.Reflection.MethodBase.GetCurrentMethod().Name)
                .SetValue(
                    () => _slopeWidthValue,
                    SetSlopeWidth)
                .SetFullBoundary(MinimalSlopeWidth, MaximalSlopeWidth)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();
            
            _slopeHeightValue = counterboreSetup.SlopeHeight;
            _slopeHeight = new BoundedValueBuilder<double>(System.Reflection.MethodBase.GetCurrentMethod().Name)
                .SetValue(
                    () => _slopeHeightValue,
                    SetSlopeHeight)
                .SetFullBoundary(MinimalSlopeHeight, MaximalSlopeHeight)
                .SetReadOnly(readOnly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();
            // The angle is always read-only, whatever readOnly says, and its setter throws; its
            // getter recomputes the angle from height and width each time.
            _slopeAngle = new BoundedValueBuilder<double>(System.Reflection.MethodBase.GetCurrentMethod().Name)
                .SetValue(
                    GetSlopeAngle,
                    value => { throw new NotImplementedException("SlopeAngle can't be changed"); })
                .SetFullBoundary(MinimalSlopeAngle, MaximalSlopeAngle)
                .SetReadOnly(true)
                .SetUnitType(UnitType.Degree)
                .BuildResult();
        }

        /// <summary>
        /// Offset does not enter the angle, so unlike the width and height setters this one sends
        /// no angle notification.
        /// </summary>
        private void SetSlopeOffset(double slopeOffset)
        {
            _slopeOffsetValue = slopeOffset;
            UpdatePartGeometry();
        }

        /// <summary>
        /// The angle is notified before GeometryChanged is raised, so listeners see the new angle
        /// by the time geometry updates.
        /// </summary>
        private void SetSlopeWidth(double slopeWidth)
        {
            _slopeWidthValue = slopeWidth;
            _slopeAngle.NotifyValuePropertyChanged();
            UpdatePartGeometry();
        }

        private void SetSlopeHeight(double slopeHeight)
        {
            _slopeHeightValue = slopeHeight;
            _slopeAngle.NotifyValuePropertyChanged();
            UpdatePartGeometry();
        }

        private double GetSlopeAngle()
        {
            return GetSlopeAngle(_slopeHeightValue, _slopeWidthValue);
        }

        /// <summary>
        /// atan(height / width) converted to degrees. For example, 1 and 1 give 45; height 5 with
        /// width 0 gives +∞, hence 90; 0 and 0 give NaN, which is mapped to 0.
        /// </summary>
        internal static double GetSlopeAngle(double height, double width)
        {
            var angle = Math.Atan(height / width);
            if (double.IsNaN(angle))
            {
                return 0;
            }
            return UnitUtils.Convert(
                angle,
                UnitType.Radian,
                UnitType.Degree);
        }

        /// <summary>
        /// Raised after every change to offset, width or height.
        /// </summary>
        internal event Action GeometryChanged;
        private void UpdatePartGeometry()
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave it null.
            var geometryChanged = GeometryChanged;
            if (geometryChanged != null)
            {
                geometryChanged();
            }
        }

        public CounterboreSetup ExtractSetup()
        {
            return ExtractSetup(this);
        }

        /// <summary>
        /// Returns null for a null counterbore; SlopeAngle is not copied because it is derived.
        /// </summary>
        internal static CounterboreSetup ExtractSetup(ICounterbore counterbore)
        {
            if (counterbore == null)
            {
                return null;
            }

            return new CounterboreSetup
            {
                SlopeOffset = counterbore.SlopeOffset.Value,
                SlopeWidth = counterbore.SlopeWidth.Value,
                SlopeHeight = counterbore.SlopeHeight.Value
            };
        }
    }
}
