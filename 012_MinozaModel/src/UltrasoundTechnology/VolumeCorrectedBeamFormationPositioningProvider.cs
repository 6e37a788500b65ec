/*
 * Adapts a business volume-corrected positioning provider, which works in millimeters, to model
 * axes and two-dimensional segments in the current distance unit. It keeps two pairs of axes, one
 * converted to the current unit system and one left in millimeters. Both pairs are refreshed at
 * construction, on a formation change, which is also re-raised as FormationChanged, and on a
 * unit-system change. Context and gate positions are converted out of millimeters.
 * GetClosestContext maps a ratio point through the converted axes and back into millimeters before
 * querying. Dispose unsubscribes both events and disposes all four axes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Data;
using Minoza.Model.Data;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Tool;
using UnitType = BaseUtil.Net.Unit.UnitType;
using EventHandler = System.EventHandler;
using VolumePosition = Minoza.BusinessCore.Data.VolumePosition;

namespace Minoza.Model.UltrasoundTechnology
{
    internal sealed class VolumeCorrectedBeamFormationPositioningProvider : IBeamFormationPositioningProvider, IContextGatePositioningProvider, IDisposable
    {
        /// <summary>
        /// The business provider's positions and axes are read and written in this unit.
        /// </summary>
        private const UnitType BusinessDistanceUnit = UnitType.Millimeter;
        private readonly IVolumeCorrectedBeamFormationPositioningProvider _businessPositioningProvider;

        /// <summary>
        /// The starting unit is whatever is current at construction. UpdateAxes then sets the
        /// values and the unit again.
        /// </summary>
        private readonly Axis _horizontalAxis = new Axis(AxisType.VolumetricIndex, Units.Instance.DistanceUnitType.Value);
        private readonly Axis _verticalAxis = new Axis(AxisType.VolumetricDepth, Units.Instance.DistanceUnitType.Value);

        /// <summary>
        /// These axes receive the business start and range unconverted, so they stay in millimeters
        /// whatever the unit system.
        /// </summary>
        private readonly Axis _horizontalAxisInMetricUnit = new Axis(AxisType.VolumetricIndex, BusinessDistanceUnit);
        private readonly Axis _verticalAxisInMetricUnit = new Axis(AxisType.VolumetricDepth, BusinessDistanceUnit);

        /// <summary>
        /// Read on every use, so each conversion follows the unit system current at that moment.
        /// </summary>
        private static UnitType ModelDistanceUnit => Units.Instance.DistanceUnitType.Value;

        public event EventHandler FormationChanged;

        public IAxis HorizontalAxis => _horizontalAxis;

        public IAxis VerticalAxis => _verticalAxis;

        public IAxis HorizontalAxisInMetricUnit => _horizontalAxisInMetricUnit;

        public IAxis VerticalAxisInMetricUnit => _verticalAxisInMetricUnit;

        public VolumeCorrectedBeamFormationPositioningProvider(IVolumeCorrectedBeamFormationPositioningProvider businessPositioningProvider)
        {
            if (businessPositioningProvider == null)
            {
                throw new ArgumentNullException(nameof(businessPositioningProvider));
            }

            _businessPositioningProvider = businessPositioningProvider;
            // The axes are filled before the subscriptions, so they hold valid values before any
            // event can arrive.
            UpdateAxes();

            _businessPositioningProvider.FormationChanged += HandleFormationChange;
            // The Units singleton keeps a reference to this handler until Dispose removes it.
            Units.Instance.CurrentUnitSystem.PropertyChanged += HandleUnitSystemChange;
        }

        public IReadOnlyList<TwoDimensionalSegment> GetContextPositions(int contextId)
        {
            // Copies into a new list, so callers get a snapshot of the converted segments.
            return new List<TwoDimensionalSegment>(_businessPositioningProvider.GetContextPositions(contextId).Select(ConvertContextPosition));
        }

        public IReadOnlyList<TwoDimensionalSegment> GetContextGatePositions(int contextId, int gateId)
        {
            return new List<TwoDimensionalSegment>(_businessPositioningProvider.GetContextGatePositions(contextId, gateId).Select(ConvertContextPosition));
        }

        /// <summary>
        /// Example: ratio (0.5, 0.25), horizontal start 10 and range 40 give x = 30, and vertical
        /// start 0 and range 80 give y = 20. Both are cast to float and converted from the model
        /// unit to millimeters before the query.
        /// </summary>
        public int GetClosestContext(TwoDimensionalPoint pointRatio)
        {
            var x = HorizontalAxis.Start.Value + pointRatio.X * HorizontalAxis.Range.Value;
            var y = VerticalAxis.Start.Value + pointRatio.Y * VerticalAxis.Range.Value;
            return _businessPositioningProvider.GetClosestContext(new VolumePosition() { Index = UnitUtils.Convert((float)x, ModelDistanceUnit, BusinessDistanceUnit), Depth = UnitUtils.Convert((float)y, ModelDistanceUnit, BusinessDistanceUnit) });
        }

        public void Dispose()
        {
            _businessPositioningProvider.FormationChanged -= HandleFormationChange;
            Units.Instance.CurrentUnitSystem.PropertyChanged -= HandleUnitSystemChange;

            _horizontalAxis.Dispose();
            _verticalAxis.Dispose();
            _horizontalAxisInMetricUnit.Dispose();
            _verticalAxisInMetricUnit.Dispose();
        }

        private void UpdateAxes()
        {
            UpdateHorizontalAxis();
            UpdateVerticalAxis();
        }

        private void UpdateHorizontalAxis()
        {
            // Converts the business start and range into the model unit, then sets the axis unit
            // to match.
            _horizontalAxis.Start.Value = UnitUtils.Convert(_businessPositioningProvider.VolumetricIndexAxis.Start, BusinessDistanceUnit, ModelDistanceUnit);
            _horizontalAxis.Range.Value = UnitUtils.Convert(_businessPositioningProvider.VolumetricIndexAxis.Range, BusinessDistanceUnit, ModelDistanceUnit);
            _horizontalAxis.SetUnit(ModelDistanceUnit);

            // Raw business values, with no conversion.
            _horizontalAxisInMetricUnit.Start.Value = _businessPositioningProvider.VolumetricIndexAxis.Start;
            _horizontalAxisInMetricUnit.Range.Value = _businessPositioningProvider.VolumetricIndexAxis.Range;
        }

        private void UpdateVerticalAxis()
        {
            _verticalAxis.Start.Value = UnitUtils.Convert(_businessPositioningProvider.VolumetricDepthAxis.Start, BusinessDistanceUnit, ModelDistanceUnit);
            _verticalAxis.Range.Value = UnitUtils.Convert(_businessPositioningProvider.VolumetricDepthAxis.Range, BusinessDistanceUnit, ModelDistanceUnit);
            _verticalAxis.SetUnit(ModelDistanceUnit);

            _verticalAxisInMetricUnit.Start.Value = _businessPositioningProvider.VolumetricDepthAxis.Start;
            _verticalAxisInMetricUnit.Range.Value = _businessPositioningProvider.VolumetricDepthAxis.Range;
        }

        /// <summary>
        /// The axes are updated before the event is raised, so listeners read the new formation.
        /// </summary>
        private void HandleFormationChange(object sender, EventArgs e)
        {
            UpdateAxes();
            FormationChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Only the axes are rebuilt here. No FormationChanged is raised for a unit change.
        /// </summary>
        private void HandleUnitSystemChange(object sender, PropertyChangedEventArgs e)
        {
            UpdateAxes();
        }

        /// <summary>
        /// Index becomes X and Depth becomes Y for each endpoint, each converted from millimeters
        /// to the current model unit.
        /// </summary>
        private TwoDimensionalSegment ConvertContextPosition(IPositionAccessor<VolumePosition> position)
        {
            return new TwoDimensionalSegment()
            {
                Start = new TwoDimensionalPoint()
                {
                    X = UnitUtils.Convert(position.Start.Index, BusinessDistanceUnit, ModelDistanceUnit),
                    Y = UnitUtils.Convert(position.Start.Depth, BusinessDistanceUnit, ModelDistanceUnit),
                },
                End = new TwoDimensionalPoint()
                {
                    X = UnitUtils.Convert(position.End.Index, BusinessDistanceUnit, ModelDistanceUnit),
                    Y = UnitUtils.Convert(position.End.Depth, BusinessDistanceUnit, ModelDistanceUnit),
                },
            };
        }
    }
}
