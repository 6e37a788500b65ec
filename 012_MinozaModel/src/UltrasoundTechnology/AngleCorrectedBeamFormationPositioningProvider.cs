/*
 * Adapts a business-side angle-corrected positioning provider, whose surface and depth values are
 * in metres, to the model's current display distance unit. Two pairs of axes are kept: one pair
 * converted into the model unit, and one pair holding the raw metre values. The constructor fills
 * all four axes and then subscribes to formation, unit-system and per-axis changes, so each later
 * change recomputes the affected axes. Dispose removes those subscriptions and disposes the axes.
 * Context and gate positions going out, and picked points coming in, are converted between metres
 * and the model unit on every call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Tool;
using BaseUtil.Net.Unit;

namespace Minoza.Model.UltrasoundTechnology
{
    internal sealed class AngleCorrectedBeamFormationPositioningProvider : IBeamFormationPositioningProvider, IContextGatePositioningProvider, IDisposable
    {
        /// <summary>
        /// Unit of every value read from or sent to the business provider; each conversion below
        /// goes to or from it.
        /// </summary>
        private const UnitType BusinessDistanceUnit = UnitType.Meter;

        /// <summary>
        /// Source of the surface and depth axes, the context and gate positions, and
        /// closest-context lookups; its events drive every axis refresh.
        /// </summary>
        private readonly IAngleCorrectedBeamFormationPositioningProvider _businessPositioningProvider;
        /// <summary>
        /// Supplies the model distance unit, read afresh through ModelDistanceUnit, and the
        /// unit-system change notification.
        /// </summary>
        private readonly IUnits _units;

        /// <summary>
        /// The horizontal axis mirrors the business surface axis and the vertical axis mirrors the
        /// depth axis, both expressed in the model unit.
        /// </summary>
        private readonly Axis _horizontalAxis;
        private readonly Axis _verticalAxis;

        public event EventHandler FormationChanged;

        /// <summary>
        /// These two receive the business start and range unconverted, so their unit stays metre
        /// whatever the model unit is.
        /// </summary>
        private readonly Axis _horizontalAxisInMetricUnit = new Axis(AxisType.VolumetricIndex, UnitType.Meter);
        private readonly Axis _verticalAxisInMetricUnit = new Axis(AxisType.Ultrasound, UnitType.Meter);

        /// <summary>
        /// Read on each access, so every conversion uses the unit in effect at call time rather
        /// than the one at construction.
        /// </summary>
        private UnitType ModelDistanceUnit => _units.DistanceUnitType.Value;

        public IAxis HorizontalAxis => _horizontalAxis;

        public IAxis VerticalAxis => _verticalAxis;

        public IAxis HorizontalAxisInMetricUnit => _horizontalAxisInMetricUnit;

        public IAxis VerticalAxisInMetricUnit => _verticalAxisInMetricUnit;

        public AngleCorrectedBeamFormationPositioningProvider(
            IAngleCorrectedBeamFormationPositioningProvider businessPositioningProvider,
            IUnits units)
        {
            _businessPositioningProvider = businessPositioningProvider ??
                                           throw new ArgumentNullException(nameof(businessPositioningProvider));
            _units = units;

            // Only the unit is set here; UpdateAxes below fills start and range and sets the unit
            // again.
            _horizontalAxis = new Axis(AxisType.VolumetricIndex, _units.DistanceUnitType.Value);
            _verticalAxis = new Axis(AxisType.Ultrasound, _units.DistanceUnitType.Value);

            // Axes are filled before subscribing, so they already hold values before any change
            // event can reach them.
            UpdateAxes();

            _businessPositioningProvider.FormationChanged += HandleFormationChange;
            _units.CurrentUnitSystem.PropertyChanged += HandleUnitSystemChange;
            _businessPositioningProvider.SurfaceAxis.Changed += OnBusinessSurfaceAxisChanged;
            _businessPositioningProvider.DepthAxis.Changed += OnBusinessDepthAxisChanged;
        }

        public void Dispose()
        {
            _businessPositioningProvider.FormationChanged -= HandleFormationChange;
            _units.CurrentUnitSystem.PropertyChanged -= HandleUnitSystemChange;
            _businessPositioningProvider.SurfaceAxis.Changed -= OnBusinessSurfaceAxisChanged;
            _businessPositioningProvider.DepthAxis.Changed -= OnBusinessDepthAxisChanged;
            _horizontalAxis.Dispose();
            _verticalAxis.Dispose();
            _horizontalAxisInMetricUnit.Dispose();
            _verticalAxisInMetricUnit.Dispose();
        }

        /// <summary>
        /// Always returns a single segment, converted from metres to the model unit.
        /// </summary>
        public IReadOnlyList<TwoDimensionalSegment> GetContextPositions(int contextId)
        {
            var contextPosition = _businessPositioningProvider.GetContextPosition(contextId);
            return new List<TwoDimensionalSegment> { ConvertContextPosition(contextPosition) };
        }

        public IReadOnlyList<TwoDimensionalSegment> GetContextGatePositions(int contextId, int gateId)
        {
            var contextGatePosition = _businessPositioningProvider.GetContextGatePosition(contextId, gateId);
            return new List<TwoDimensionalSegment>{ ConvertContextPosition(contextGatePosition) };
        }

        /// <summary>
        /// pointRatio is a fraction of each axis, e.g. start 10 mm, range 50 mm and X 0.2 give 10 +
        /// 0.2 × 50 = 20 mm, which is sent as 0.02 m; values are narrowed to float for the
        /// conversion.
        /// </summary>
        public int GetClosestContext(TwoDimensionalPoint pointRatio)
        {
            // Compute to model position
            var modelHorizontalPosition = HorizontalAxis.Start.Value + pointRatio.X * HorizontalAxis.Range.Value;
            var modelVerticalPosition = VerticalAxis.Start.Value + pointRatio.Y * VerticalAxis.Range.Value;

            // Convert to business unit.
            var modelPoint = new AngleCorrectedPosition
            {
                Surface = UnitUtils.Convert((float)modelHorizontalPosition, ModelDistanceUnit, BusinessDistanceUnit),
                Depth = UnitUtils.Convert((float)modelVerticalPosition, ModelDistanceUnit, BusinessDistanceUnit)
            };

            return _businessPositioningProvider.GetClosestContext(modelPoint);
        }

        private void UpdateAxes()
        {
            UpdateHorizontalAxis();
            UpdateVerticalAxis();
        }

        /// <summary>
        /// Start and range are converted before SetUnit, so the axis unit matches the new numbers
        /// once this method finishes.
        /// </summary>
        private void UpdateHorizontalAxis()
        {
            // Convert to model unit.
            _horizontalAxis.Start.Value =
                UnitUtils.Convert(_businessPositioningProvider.SurfaceAxis.Start, BusinessDistanceUnit, ModelDistanceUnit);
            _horizontalAxis.Range.Value =
                UnitUtils.Convert(_businessPositioningProvider.SurfaceAxis.Range, BusinessDistanceUnit, ModelDistanceUnit);
            _horizontalAxis.SetUnit(ModelDistanceUnit);

            // Set BaseUnit.
            _horizontalAxisInMetricUnit.Start.Value = _businessPositioningProvider.SurfaceAxis.Start;
            _horizontalAxisInMetricUnit.Range.Value = _businessPositioningProvider.SurfaceAxis.Range;
        }
        /// <summary>
        /// Same steps as the horizontal update, applied to the depth axis.
        /// </summary>
        private void UpdateVerticalAxis()
        {
            // Convert to model unit.
            _verticalAxis.Start.Value =
                UnitUtils.Convert(_businessPositioningProvider.DepthAxis.Start, BusinessDistanceUnit, ModelDistanceUnit);
            _verticalAxis.Range.Value =
                UnitUtils.Convert(_businessPositioningProvider.DepthAxis.Range, BusinessDistanceUnit, ModelDistanceUnit);
            _verticalAxis.SetUnit(ModelDistanceUnit);

            // Set BaseUnit.
            _verticalAxisInMetricUnit.Start.Value = _businessPositioningProvider.DepthAxis.Start;
            _verticalAxisInMetricUnit.Range.Value = _businessPositioningProvider.DepthAxis.Range;
        }

        /// <summary>
        /// Axes are refreshed before FormationChanged is forwarded, so handlers read updated axes;
        /// the original EventArgs is passed on with this object as sender.
        /// </summary>
        private void HandleFormationChange(object sender, EventArgs e)
        {
            UpdateAxes();
            FormationChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Recomputes the model-unit axes in the new unit; the metric axes are rewritten with
        /// unchanged values. FormationChanged is not raised here.
        /// </summary>
        private void HandleUnitSystemChange(object sender, PropertyChangedEventArgs e)
        {
            UpdateAxes();
        }

        /// <summary>
        /// A single business axis change refreshes only the matching model axis and raises no
        /// FormationChanged.
        /// </summary>
        private void OnBusinessDepthAxisChanged(object param)
        {
            UpdateVerticalAxis();
        }

        private void OnBusinessSurfaceAxisChanged(object param)
        {
            UpdateHorizontalAxis();
        }

        /// <summary>
        /// Surface maps to X and depth to Y for both endpoints; the unit is read once so all four
        /// values share it.
        /// </summary>
        private TwoDimensionalSegment ConvertContextPosition(IPositionAccessor<AngleCorrectedPosition> position)
        {
            var unit = _units.DistanceUnitType.Value;
            return new TwoDimensionalSegment {
                Start = new TwoDimensionalPoint
                {
                    X = UnitUtils.Convert(position.Start.Surface, BusinessDistanceUnit, unit),
                    Y = UnitUtils.Convert(position.Start.Depth, BusinessDistanceUnit, unit)
                },
                End = new TwoDimensionalPoint
                {
                    X = UnitUtils.Convert(position.End.Surface, BusinessDistanceUnit, unit),
                    Y = UnitUtils.Convert(position.End.Depth, BusinessDistanceUnit, unit)
                }
            };
        }
    }
}
