/*
 * Builds the index axis of an S-scan in millimeters or inches from a business probe axis, shifted
 * by an offset taken from the inspection. The offset adds an encoder or playback position to the
 * data area's index start, where the index start counts only while a playback position exists.
 * BindToConfiguration first drops the old subscriptions, then stores the new sources, subscribes,
 * and recomputes. Each source's change event triggers a full recompute. The playback position
 * object can be swapped by the inspection, and the handler moves the subscription to the new
 * object.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Inspection;
using Minoza.Model.Display;
using System;
using System.ComponentModel;
using BaseUtil.Net.Data;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class SscanIndexAxis : IDisposable
    {
        public INumericProperty<double> Start => _indexAxis.Start;
        public INumericProperty<double> Range => _indexAxis.Range;

        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        public void BindToConfiguration(IReadOnlyAxis businessProbeAxis, IInternalInspection inspection, IReadOnlyValueProperty<UnitSystem> unitSystem)
        {
            // Runs before the fields are overwritten, because the old sources are the ones that
            // still hold this object's handlers.
            UnsubscribeFromEvents();
            _unitSystem = unitSystem;
            _businessProbeAxis = businessProbeAxis;
            _inspection = inspection;
            // A null inspection leaves the three inspection-derived sources null, and every later
            // reader checks for that.
            _indexEncoderPosition = inspection?.DistanceIndexPosition;
            _indexResolution = inspection?.InternalPatch.BusinessDataArea.IndexCellResolution;
            _playbackIndexPosition = _inspection?.PlaybackIndexPosition;
            SubscribeToEvents();

            UpdateAxis();
        }

        public void UnbindFromConfiguration()
        {
            UnsubscribeFromEvents();
            _unitSystem = null;
            _businessProbeAxis = null;
            _inspection = null;
            _indexEncoderPosition = null;
            _indexResolution = null;
            _playbackIndexPosition = null;
        }

        private void UnsubscribeFromEvents()
        {
            // Each source is checked separately because unbinding may run before binding or after
            // a bind with a null inspection.
            if (_unitSystem is not null)
                _unitSystem.PropertyChanged -= OnUnitSystemPropertyChanged;
            if (_businessProbeAxis is not null)
                _businessProbeAxis.Changed -= OnSurfaceAxisChanged;
            if (_indexEncoderPosition is not null)
                _indexEncoderPosition.ValueChanged -= OnIndexEncoderPosition_ValueChanged;
            if (_inspection is not null)
                _inspection.PlaybackIndexPositionPropertyChanged -= OnPlaybackIndexPosition_PropertyChanged;
            if (_playbackIndexPosition is not null)
                _playbackIndexPosition.ValueChanged -= OnPlaybackIndexPosition_ValueChanged;
        }

        private void SubscribeToEvents()
        {
            // The unit system and probe axis are subscribed without null checks, so binding needs
            // both to be non-null.
            _unitSystem.PropertyChanged += OnUnitSystemPropertyChanged;
            _businessProbeAxis.Changed += OnSurfaceAxisChanged;
            if (_indexEncoderPosition is not null)
                _indexEncoderPosition.ValueChanged += OnIndexEncoderPosition_ValueChanged;
            if (_inspection is not null)
                _inspection.PlaybackIndexPositionPropertyChanged += OnPlaybackIndexPosition_PropertyChanged;
            if (_playbackIndexPosition is not null)
                _playbackIndexPosition.ValueChanged += OnPlaybackIndexPosition_ValueChanged;
        }

        private void OnUnitSystemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the unit system's Value matter; notifications for any other property
            // are ignored.
            if (e.PropertyName != nameof(ObservableValue<UnitSystem>.Value))
            {
                return;
            }
            UpdateAxis();
        }

        private void OnSurfaceAxisChanged(object obj)
        {
            UpdateAxis();
        }

        private void OnIndexEncoderPosition_ValueChanged(object sender, EventArgs e)
        {
            UpdateAxis();
        }

        /// <summary>
        /// The inspection can replace its playback position object, so the handler moves from the
        /// old object to the new one before recomputing.
        /// </summary>
        private void OnPlaybackIndexPosition_PropertyChanged()
        {
            if (_playbackIndexPosition is not null)
                _playbackIndexPosition.ValueChanged -= OnPlaybackIndexPosition_ValueChanged;
            _playbackIndexPosition = _inspection.PlaybackIndexPosition;
            if (_playbackIndexPosition is not null)
                _playbackIndexPosition.ValueChanged += OnPlaybackIndexPosition_ValueChanged;

            UpdateAxis();
        }

        private void OnPlaybackIndexPosition_ValueChanged(object sender, EventArgs e)
        {
            UpdateAxis();
        }

        private void UpdateAxis()
        {
            // Example: a probe start of 0.01 m and an offset of 0.02 m give 0.03 m; with a metric
            // unit system the meter-to-millimeter factor turns this into a start of 30.
            var offset = GetIndexOffset();
            var startInMeter = _businessProbeAxis.Start + offset;
            var rangeInMeter = _businessProbeAxis.Range;
            var displayUnit = GetDisplayUnit();

            // The probe axis and the offset are treated as meters and scaled by a single factor
            // into the display unit.
            var factor = UnitUtils.GetConversionFactor(UnitType.Meter, displayUnit);
            var start = startInMeter * factor;
            var range = rangeInMeter * factor;

            _indexAxis.UpdateUnit(displayUnit, start, range);
        }

        private UnitType GetDisplayUnit()
        {
            // With no unit system bound, the axis falls back to millimeters.
            if (_unitSystem is null)
                return UnitType.Millimeter;

            return _unitSystem.Value == UnitSystem.Metric ? UnitType.Millimeter : UnitType.Inch;
        }

        private double GetIndexOffset()
        {
            var encoderPosition = GetEncoderPosition();
            var start = GetIndexStart();
            return encoderPosition + start;
        }

        private double GetEncoderPosition()
        {
            // One-line scans use no encoder offset at all.
            if (_inspection?.Type != null && _inspection.Type.Value == InspectionType.OneLineScan)
                return 0.0;

            // During playback the position is an index count multiplied by the cell resolution in
            // meters. For example, index 10 with a 2 mm resolution gives 10 × 0.002 = 0.02 m.
            if (_playbackIndexPosition is not null && _indexResolution is not null)
                return _playbackIndexPosition.Value * UnitUtils.Convert(_indexResolution.Value, _indexResolution.Unit, UnitType.Meter);

            if (_indexEncoderPosition is null)
                return 0.0;

            return _indexEncoderPosition.Value;
        }

        private double GetIndexStart()
        {
            if (_inspection is null)
                return 0.0;

            // The data area's index start is added only during playback; while acquiring, the
            // offset comes from the encoder alone.
            if (IsInAcquisition())
                return 0.0;

            var indexStart = _inspection.InternalPatch.BusinessDataArea.IndexStart;
            return UnitUtils.Convert(indexStart.Value, indexStart.Unit, UnitType.Meter);
        }

        private bool IsInAcquisition()
        {
            // The absence of a playback position is what marks acquisition.
            return _playbackIndexPosition is null;
        }

        private IObservableValue<double> _indexEncoderPosition;
        private IObservableValue<double> _indexResolution;
        private IReadOnlyValueProperty<UnitSystem> _unitSystem;
        private IReadOnlyAxis _businessProbeAxis;
        private IInternalInspection _inspection;
        private IObservableValue<long> _playbackIndexPosition;
        /// <summary>
        /// Starts with UnitType.None until the first UpdateAxis sets a real unit and limits.
        /// </summary>
        private readonly SimpleAxis _indexAxis = new SimpleAxis(UnitType.None);
    }
}
