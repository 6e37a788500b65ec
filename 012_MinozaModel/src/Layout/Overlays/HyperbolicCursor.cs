/*
 * Draws a TOFD hyperbola as a two-dimensional cursor that follows a time cursor on the ultrasound
 * axis and a position cursor on the distance axis. The public Update binds the parameters and
 * creates or re-axes the cursor, recomputes the curve and subscribes to changes. Any later change
 * to velocity, probe center separation, beam delay or either cursor value recomputes through the
 * private Update. That method turns the cursor time into a depth, feeds the calculator, and
 * replaces the cursor segments with lines between consecutive points. The public Update must run
 * first, because ShouldBeVisible and the handlers dereference the cursor and the converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using JetBrains.Annotations;
using Minoza.Model.Data;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Layout.Overlays.Cursors;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration.Tofd;
using ICursor = Minoza.Model.Layout.Cursors.ICursor;

namespace Minoza.Model.Layout.Overlays
{
    internal sealed class HyperbolicCursor : IDisposable
    {
        /// <summary>
        /// This is the starting array size for the calculator, which enlarges its arrays when more
        /// points are needed.
        /// </summary>
        private const int PointCapacity = 100;

        private INumericProperty<double> _probeCenterSeparation;
        private INumericProperty<double> _velocity;
        private IContext _context;
        /// <summary>
        /// This dictionary is reused on every recompute, keyed by segment index, to feed the
        /// cursor's segment swap.
        /// </summary>
        private readonly Dictionary<int, TwoDimensionalSegment> _segments = new Dictionary<int, TwoDimensionalSegment>();
        private readonly HyperbolicCursorCalculator _hyperbolicCursorCalculator = new HyperbolicCursorCalculator(PointCapacity);
        private TwoDimensionalCursor _cursor;
        private ICursor _ultrasoundAxisCursor;
        private ICursor _distanceAxisCursor;
        private TofdMeasurementValueConverter _timeToDistanceConverter;
        private bool _shouldBeVisible;
        public ITwoDimensionalCursor Cursor => _cursor;


        public bool ShouldBeVisible
        {
            get => _shouldBeVisible;
            // The setter recomputes immediately. Before the public Update has run, _cursor is null
            // and this call throws.
            set
            {
                _shouldBeVisible = value;
                Update();
            }
        }

        public void Update([NotNull] INumericProperty<double> velocity, [NotNull] INumericProperty<double> probeCenterSeparation,
            [NotNull] IContext context, [NotNull] IAxis xAxis, [NotNull] IAxis yAxis,
            [NotNull] ICursor ultrasoundAxisCursor, [NotNull] ICursor distanceAxisCursor)
        {
            // Handlers are removed from the previous sources first, so old parameters stop
            // triggering recomputes.
            UnregisterFromAllParameters();
            // Rebinding hides the curve, and the caller has to set ShouldBeVisible again to show
            // it.
            _shouldBeVisible = false;
            _velocity = velocity;
            _probeCenterSeparation = probeCenterSeparation;
            _context = context;
            _ultrasoundAxisCursor = ultrasoundAxisCursor;
            _distanceAxisCursor = distanceAxisCursor;
            _timeToDistanceConverter = new TofdMeasurementValueConverter(velocity, probeCenterSeparation);
            // The cursor is created once, with the color and usage of the first ultrasound cursor.
            // Later binds only change its axes.
            if (_cursor == null)
            {
                _cursor = new TwoDimensionalCursor(xAxis, yAxis, ultrasoundAxisCursor.Color, ultrasoundAxisCursor.Usage, AxisType.Ultrasound);
            }
            else
            {
                _cursor.UpdateAxis(xAxis, yAxis, AxisType.Ultrasound);
            }
            // The curve is computed before subscribing, so no handler fires on half-bound state.
            Update();
            RegisterToAllParameters();
        }

        public void UnbindConfiguration()
        {
            UnregisterFromAllParameters();
        }

        public void Dispose()
        {
            UnregisterFromAllParameters();
            _cursor?.Dispose();
        }

        private void Update()
        {
            // The curve is shown only when it is requested and the cursor time converts to a
            // distance. The converted value is dropped here and computed again in
            // ConvertUltrasoundCursorToDepthInMeter.
            _cursor.IsVisible.Value = ShouldBeVisible && _timeToDistanceConverter.TryConvert(_ultrasoundAxisCursor.Value.Value, out _, true);
            if (!_cursor.IsVisible.Value)
            {
                return;
            }
            _hyperbolicCursorCalculator.DepthInMeters = ConvertUltrasoundCursorToDepthInMeter();
            _hyperbolicCursorCalculator.PcsInMeters = UnitUtils.Convert(_probeCenterSeparation.Value, _probeCenterSeparation.Unit, UnitType.Meter);
            _hyperbolicCursorCalculator.MaterialVelocityInMetersPerSecond = UnitUtils.Convert(_velocity.Value, _velocity.Unit, UnitType.MeterPerSecond);
            _hyperbolicCursorCalculator.HyperbolaCenterInDisplayUnit = _distanceAxisCursor.Value.Value;
            // Beam delay is read as microseconds and converted to seconds for the calculator.
            _hyperbolicCursorCalculator.WedgeDelayInSeconds = UnitUtils.Convert(_context.BeamDelay, UnitType.Microsecond, UnitType.Second);
            _hyperbolicCursorCalculator.ComputeHyperbola();
            ApplyNewHyperbola();
        }

        private void ApplyNewHyperbola()
        {
            // Only the first PointQuantity entries are current, because the arrays can be longer
            // than the latest result.
            var points = _hyperbolicCursorCalculator.XCoordinates.Take(_hyperbolicCursorCalculator.PointQuantity)
                .Zip(_hyperbolicCursorCalculator.YCoordinates.Take(_hyperbolicCursorCalculator.PointQuantity),
                    (x, y) => new TwoDimensionalPoint(x, y))
                .ToArray();

            _segments.Clear();
            // N points give N−1 segments, so 40 points become segments keyed 0 through 38.
            for (var i = 0; i < _hyperbolicCursorCalculator.PointQuantity - 1; i++)
            {
                _segments.Add(i, new TwoDimensionalSegment
                {
                    Start = points[i],
                    End = points[i + 1]
                });
            }

            _cursor.SegmentsInternal.Swap(_segments);
        }

        private void RegisterToAllParameters()
        {
            _velocity.PropertyChanged += OnParameterChanged;
            _probeCenterSeparation.PropertyChanged += OnParameterChanged;
            _context.BeamDelayChanged += OnBeamDelayChanged;
            _ultrasoundAxisCursor.Value.PropertyChanged += OnParameterChanged;
            _distanceAxisCursor.Value.PropertyChanged += OnParameterChanged;
        }

        /// <summary>
        /// Each null check covers the first bind, or Dispose before any bind, when nothing has been
        /// subscribed yet.
        /// </summary>
        private void UnregisterFromAllParameters()
        {
            if (_velocity != null)
            {
                _velocity.PropertyChanged -= OnParameterChanged;
            }
            if (_probeCenterSeparation != null)
            {
                _probeCenterSeparation.PropertyChanged -= OnParameterChanged;
            }
            if (_context != null)
            {
                _context.BeamDelayChanged -= OnBeamDelayChanged;
            }
            if (_ultrasoundAxisCursor != null)
            {
                _ultrasoundAxisCursor.Value.PropertyChanged -= OnParameterChanged;
            }
            if (_distanceAxisCursor != null)
            {
                _distanceAxisCursor.Value.PropertyChanged -= OnParameterChanged;
            }
        }

        private void OnBeamDelayChanged()
        {
            Update();
        }

        private void OnParameterChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsPropertyChangedValue(e))
            {
                Update();
            }
        }

        /// <summary>
        /// Only notifications for Value trigger a recompute, and other property names are ignored.
        /// </summary>
        private static bool IsPropertyChangedValue(PropertyChangedEventArgs e)
        {
            return e.PropertyName == nameof(INumericProperty<double>.Value);
        }

        private double ConvertUltrasoundCursorToDepthInMeter()
        {
            var cursorValue = _ultrasoundAxisCursor.Value.Value;
            // TryConvert's success flag is ignored here because the private Update calls this only
            // after the same conversion has succeeded. The result is in the display distance unit.
            _timeToDistanceConverter.TryConvert(cursorValue, out var valueInDisplayUnit, true);
            return valueInDisplayUnit * UnitUtils.GetConversionFactor(Tool.Units.Instance.DistanceUnitType.Value, UnitType.Meter);
        }
    } 
}
