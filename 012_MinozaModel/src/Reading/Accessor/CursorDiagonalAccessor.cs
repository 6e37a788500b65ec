/*
 * Computes the straight-line distance between two cursor points, X0/Y0 and X1/Y1. Positions are
 * converted to millimetres and placed in the Y–Z plane of 3D points, and the distance is
 * recomputed from live values on every request. The constructor subscribes to all four position
 * properties, so a Value change raises ReadingSourceChanged. Disposal unsubscribes and disposes
 * the four accessors, so this object owns them. Subclasses override GetDiagonal to measure in
 * another space.
 */
using FoundationCLI.Geometry3D;
using Minoza.Model.Position;
using System;
using System.ComponentModel;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Reading.Accessor
{
    internal class CursorDiagonalAccessor : ReadingAccessor
    {
        public IPositionAccessor X0
        {
            get;
        }

        public IPositionAccessor X1
        {
            get;
        }

        public IPositionAccessor Y0
        {
            get;
        }

        public IPositionAccessor Y1
        {
            get;
        }

        /// <summary>
        /// The subscription dereferences each accessor's Position, so all four accessors and their
        /// Position properties must be non-null at construction.
        /// </summary>
        public CursorDiagonalAccessor(IPositionAccessor x0, IPositionAccessor x1, IPositionAccessor y0, IPositionAccessor y1)
        {
            X0 = x0;
            X1 = x1;
            Y0 = y0;
            Y1 = y1;
            RegisterPropertyChanged();
        }

        public override ReadingValue GetReadingValue()
        {
            return new ReadingValue
            {
                Status = GetReadingStatus(),
                Value = GetDiagonal(),
                BackgroundColor = Display.Colors.UltrasoundColors.Transparent
            };
        }

        /// <summary>
        /// Example: X0 = 10, Y0 = 0, X1 = 13, Y1 = 4 mm gives sqrt(3² + 4²) = 5 mm; the X
        /// coordinate is always 0, so it never contributes.
        /// </summary>
        protected virtual double GetDiagonal()
        {
            // The X accessors supply the point's Y coordinate and the Y accessors its Z
            // coordinate; each value is converted from its own unit, so mixed units still compare
            // correctly.
            var p0Y = X0.Position.Value.Convert(X0.Position.Unit, UnitType.Millimeter);
            var p1Y = X1.Position.Value.Convert(X1.Position.Unit, UnitType.Millimeter);
            var p0Z = Y0.Position.Value.Convert(Y0.Position.Unit, UnitType.Millimeter);
            var p1Z = Y1.Position.Value.Convert(Y1.Position.Unit, UnitType.Millimeter);

            var firstPoint = new Point(0, p0Y, p0Z);
            var secondPoint = new Point(0, p1Y, p1Z);

            return Math.Sqrt((firstPoint.Y - secondPoint.Y) * (firstPoint.Y - secondPoint.Y) +
                             (firstPoint.Z - secondPoint.Z) * (firstPoint.Z - secondPoint.Z));
        }

        protected ReadingStatus GetReadingStatus()
        {
            return ReadingStatus.Normal;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeAccessorPosition(X0);
                DisposeAccessorPosition(X1);
                DisposeAccessorPosition(Y0);
                DisposeAccessorPosition(Y1);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A null Position skips both unsubscription and disposal of that accessor.
        /// </summary>
        private void DisposeAccessorPosition(IPositionAccessor positionAccessor)
        {
            if (positionAccessor.Position != null)
            {
                positionAccessor.Position.PropertyChanged -= OnSourcePropertyChanged;
                positionAccessor.Dispose();
            }
        }

        /// <summary>
        /// Changes to any property other than Value are dropped here and do not raise
        /// ReadingSourceChanged.
        /// </summary>
        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IValueProperty<double>.Value))
            {
                return;
            }
            OnPropertySourceChanged(sender, e);
        }

        private void RegisterPropertyChanged()
        {
            X0.Position.PropertyChanged += OnSourcePropertyChanged;
            X1.Position.PropertyChanged += OnSourcePropertyChanged;
            Y0.Position.PropertyChanged += OnSourcePropertyChanged;
            Y1.Position.PropertyChanged += OnSourcePropertyChanged;
        }
    }
}
