/*
 * Computes the horizontal and vertical extents of a TFM end view, first in meters and then in the
 * display unit of the unit system. For an axial specimen the extents come from the zone's
 * volumetric bounding box at the current encoder index offset, using Y horizontally and Z
 * vertically. For any other specimen they come from the zone's index offsets shifted by that
 * encoder offset, and from the zone's depth offsets. BindToConfiguration subscribes, sets the axis
 * unit, and recomputes. A change of encoder offset recomputes both stages, while a unit change
 * recomputes only the display values.
 */
using System;

using BaseUtil.Net.Math;

using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;

namespace Minoza.Model.Layout.Scans
{
    public sealed class TfmEndScanAxis : ITfmEndScanAxis, IDisposable
    {
        public INumericProperty<double> HorizontalStart => _horizontalAxis.Start;
        public INumericProperty<double> HorizontalRange => _horizontalAxis.Range;
        public INumericProperty<double> VerticalStart => _verticalAxis.Start;
        public INumericProperty<double> VerticalRange => _verticalAxis.Range;

        public double HorizontalStartInMeter { get; private set; }
        public double HorizontalEndInMeter { get; private set; }
        public double VerticalStartInMeter { get; private set; }
        public double VerticalEndInMeter { get; private set; }
        /// <summary>
        /// Derived on each read from the stored meter ends, so these ranges never go stale.
        /// </summary>
        public double HorizontalRangeInMeter { get { return HorizontalEndInMeter - HorizontalStartInMeter; } }
        public double VerticalRangeInMeter { get { return VerticalEndInMeter - VerticalStartInMeter; } }

        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        public void BindToConfiguration(ISpecimen specimen, ITotalFocusingMethodComputationZone zone, IReadOnlyValueProperty<UnitSystem> unitSystem)
        {
            // Detaches from the previous unit system before the field is replaced.
            UnregisterFromEvents();
            _specimen = specimen;
            _zone = zone;
            _unitSystem = unitSystem;
            RegisterToEvents();
            // The unit must be set before Update, because the display conversion reads the
            // horizontal axis unit.
            UpdateAxisUnit();
            Update();
        }

        public void UnbindFromConfiguration()
        {
            UnregisterFromEvents();
            _specimen = null;
            _zone = null;
            _unitSystem = null;
        }

        public void SetEncoderIndexOffsetInMeter(double encoderIndexOffsetInMeter)
        {
            // Offsets that are approximately equal are ignored, which avoids a full recompute when
            // the position barely moves.
            if (Comparison.AreApproximatelyEqual(_encoderIndexOffsetInMeter, encoderIndexOffsetInMeter))
                return;

            _encoderIndexOffsetInMeter = encoderIndexOffsetInMeter;
            // Update dereferences the specimen and zone, so calling this while unbound throws.
            Update();
        }

        public void Update()
        {
            UpdateValuesInMeter();
            UpdateValuesInDisplayUnit();
        }

        private void UpdateValuesInMeter()
        {
            // The axial case asks the zone for its box at the encoder offset, so the offset is not
            // added to Y afterwards.
            if (_specimen.IsAxial())
            {
                var zoneBoundingBox = _zone.GetVolumetricBoundingBoxAtIndexOffset(_encoderIndexOffsetInMeter);

                HorizontalStartInMeter = zoneBoundingBox.Minimum.Y;
                HorizontalEndInMeter = zoneBoundingBox.Maximum.Y;
                VerticalStartInMeter = zoneBoundingBox.Minimum.Z;
                VerticalEndInMeter = zoneBoundingBox.Maximum.Z;
            }
            else
            {
                // In the non-axial case only the horizontal extent moves with the encoder; depth
                // is independent of it.
                HorizontalStartInMeter = _zone.IndexOffsetMinimum.Value + _encoderIndexOffsetInMeter;
                HorizontalEndInMeter = _zone.IndexOffsetMaximum.Value + _encoderIndexOffsetInMeter;
                VerticalStartInMeter = _zone.DepthOffsetMinimum.Value;
                VerticalEndInMeter = _zone.DepthOffsetMaximum.Value;
            }
        }

        private void UpdateValuesInDisplayUnit()
        {
            // A single factor, taken from the horizontal axis unit, serves both axes. This works
            // because UpdateAxisUnit always gives both axes the same unit.
            double meterToDisplayUnitConversionFactor = BaseUtil.Net.Unit.UnitUtils.GetConversionFactor(UnitType.Meter, HorizontalStart.Unit);
            double horizontalStart = HorizontalStartInMeter * meterToDisplayUnitConversionFactor;
            // The range is end minus start after scaling. For example, 0.01 to 0.05 m with a
            // factor of 1000 gives a start of 10 and a range of 40.
            double horizontalRange = HorizontalEndInMeter * meterToDisplayUnitConversionFactor - horizontalStart;
            _horizontalAxis.UpdateLimits(horizontalStart, horizontalRange);

            double verticalStart = VerticalStartInMeter * meterToDisplayUnitConversionFactor;
            double verticalRange = VerticalEndInMeter * meterToDisplayUnitConversionFactor - verticalStart;
            _verticalAxis.UpdateLimits(verticalStart, verticalRange);
        }

        private void RegisterToEvents()
        {
            if (_unitSystem is not null)
                _unitSystem.PropertyChanged += OnUnitSystemPropertyChanged;
        }

        private void UnregisterFromEvents()
        {
            if (_unitSystem is not null)
                _unitSystem.PropertyChanged -= OnUnitSystemPropertyChanged;
        }

        private void UpdateAxisUnit()
        {
            // This dereferences the unit system, so binding needs a non-null one.
            UnitType axisType = Units.GetDistanceUnitType(_unitSystem.Value);
            _horizontalAxis.UpdateUnit(axisType);
            _verticalAxis.UpdateUnit(axisType);
        }

        private void OnUnitSystemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ObservableValue<UnitSystem>.Value))
            {
                return;
            }
            // A unit change leaves the meter values valid, so only the unit and the display values
            // are refreshed.
            UpdateAxisUnit();
            UpdateValuesInDisplayUnit();
        }

        private ISpecimen _specimen;
        private ITotalFocusingMethodComputationZone _zone;
        /// <summary>
        /// Defaults to 0.0, so extents are unshifted until the first offset is set.
        /// </summary>
        private double _encoderIndexOffsetInMeter;
        private IReadOnlyValueProperty<UnitSystem> _unitSystem;
        /// <summary>
        /// Both axes start in millimeters until binding sets the unit system's distance unit.
        /// </summary>
        private readonly SimpleAxis _horizontalAxis = new SimpleAxis(UnitType.Millimeter);
        private readonly SimpleAxis _verticalAxis = new SimpleAxis(UnitType.Millimeter);
    }
}
