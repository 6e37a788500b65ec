/*
 * Turns the points of a sizing curve (positions and amplitude ratios) into fractions of the
 * ultrasound and amplitude axes, so the curve can be drawn as an overlay that rescales with the
 * axes. Initialize or SetSizingCurve stores the sources, UpdatePoints fills RatioOfXAxisValues and
 * RatioOfYAxisValues, and event handlers then recompute whenever the curve, the reference
 * amplitude or an axis start or range value changes. Every recomputation, and every change of the
 * selected point, raises Changed. Compliance offsets are applied only when the compliance getters
 * are called; they are never stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Minoza.Model.Layout.Axes;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using IValueProperty = BaseUtil.Net.Value.Presentation.IValueProperty<double>;

namespace Minoza.Model.Layout.Overlays
{
    public class DacCurve : Scans.ISizingCurve
    {
        private IAxis _ultrasoundAxis;
        private IAxis _amplitudeAxis;
        private IUnitConverter<double> _ultrasoundPositionConverter;
        private IUnitConverter<double> _amplitudeRatioToAmplitudeConverter;
        private IReadOnlySizingCurve _sizingCurve;
        private bool _isAscanSynchronized;
        /// <summary>
        /// The selected index is only read through, never copied, so a change to it needs a Changed
        /// notification but no recomputation.
        /// </summary>
        private IObservableValue<int> _selectedPointIndex;
        private IReadOnlyValueProperty<double> _referenceAmplitude;
        private IGroup _group;

        /// <summary>
        /// The curve is hidden only when the compliance curve family is None; the presence of
        /// points plays no part.
        /// </summary>
        public bool IsVisible => Compliance.CurveFamily.Value != CurveFamilyType.None;
        public bool NeedToExtendCurve => false;
        public IReadOnlyList<double> RatioOfXAxisValues { get; private set; } =new List<double>();

        public IReadOnlyList<double> RatioOfYAxisValues { get; private set; } = new List<double>();

        public int SelectedPointIndex => _selectedPointIndex.Value;

        public ICompliance Compliance { get; private set; }

        public bool DisplayPoints => true;
        public SizingType SizingType => SizingType.DistanceAttenuationCorrection;
        public bool ShowReferenceAmplitudeLine => false;

        public event EventHandler Changed;

        public void Dispose()
        {
            UnregisterFromEvents();
        }

        /// <summary>
        /// Call this before any other member: UpdatePoints reads _group, _sizingCurve and both axes
        /// without null checks.
        /// </summary>
        public void Initialize(IReadOnlySizingCurve sizingCurve, IAxis ultrasoundAxis, IAxis amplitudeAxis,
            IUnitConverter<double> ultrasoundPositionConverter,
            IUnitConverter<double> amplitudeRatioToAmplitudeConverter, bool isAscanSynchronized,
            ICompliance compliance, IObservableValue<int> selectedPointIndex,
            IReadOnlyValueProperty<double> referenceAmplitude, IGroup targetGroup)
        {
            // Old subscriptions are removed before the fields are overwritten, so calling
            // Initialize again neither leaves handlers on the old sources nor subscribes twice.
            UnregisterFromEvents();
            _ultrasoundAxis = ultrasoundAxis;
            _amplitudeAxis = amplitudeAxis;
            _sizingCurve = sizingCurve;
            _ultrasoundPositionConverter = ultrasoundPositionConverter;
            _amplitudeRatioToAmplitudeConverter = amplitudeRatioToAmplitudeConverter;
            _isAscanSynchronized = isAscanSynchronized;
            Compliance = compliance;
            _selectedPointIndex = selectedPointIndex;
            _referenceAmplitude = referenceAmplitude;
            _group = targetGroup;
            // Points are computed before subscribing, so the first Changed is raised from here and
            // not from a handler.
            UpdatePoints();
            RegisterToEvents();
        }

        /// <summary>
        /// The flag selects the X-ratio formula in UpdatePoints, so the ratios are rebuilt as soon
        /// as it changes.
        /// </summary>
        public void SetAScanSynchroOnICrossing(bool isSynchronized)
        {
            _isAscanSynchronized = isSynchronized;
            UpdatePoints();
        }

        public void SetSizingCurve(IReadOnlySizingCurve sizingCurve)
        {
            UnregisterFromEvents();
            _sizingCurve = sizingCurve;
            UpdatePoints();
            RegisterToEvents();
        }

        public IReadOnlyList<double> GetRatioOfXAxisComplianceValues(int complianceOffsetIndex)
        {
            // Uses the same X-axis branch as UpdatePoints; only the amplitude side depends on
            // compliance offsets.
            if (_group.IsSizingCurveSynchronized() && !_isAscanSynchronized)
            {
                return _sizingCurve.Points.Select(pt => GetRatioOnUltrasoundAxis(pt.Position)).ToList();
            }

            return _sizingCurve.Points.Select(pt => GetRatioOnUltrasoundAxisFromAxisStart(pt.Position)).ToList();
        }

        public IReadOnlyList<double> GetRatioOfYAxisComplianceValues(int complianceOffsetIndex)
        {
            // An index past the end of Offsets falls back to offset 0; for example, with 2
            // offsets, index 5 becomes 0.
            complianceOffsetIndex = Compliance.Offsets.Count <= complianceOffsetIndex ? 0 : complianceOffsetIndex;
            // The offset is read as decibels and turned into an amplitude factor: an offset of -6
            // gives 10^(-0.3), about 0.501, which scales every Y ratio.
            var offsetRatio = Math.Pow(10, (Compliance.Offsets[complianceOffsetIndex]) / 20);
            return _sizingCurve.Points.Select(pt => GetRatioOnAmplitudeAxis(pt.Value) * offsetRatio).ToList();
        }

        public double GetRatioOfYAxisReferenceAmplitude()
        {
            return GetRatioOnAmplitudeAxis(_referenceAmplitude.Value);
        }

        /// <summary>
        /// Unlike GetRatioOfYAxisComplianceValues, this method does not clamp the index, so it must
        /// be a valid index into Offsets.
        /// </summary>
        public double GetRatioOfYAxisReferenceAmplitudeForCompliance(int complianceOffsetIndex)
        {
            var y = GetRatioOnAmplitudeAxis(_referenceAmplitude.Value);
            var offset = Compliance.Offsets[complianceOffsetIndex];
            var offsetRatio = Math.Pow(10, offset / 20);
            return y * offsetRatio;
        }

        private void RegisterToEvents()
        {
            _sizingCurve.Changed += OnSizingCurveChanged;
            _selectedPointIndex.ValueChanged += OnSelectedPointIndexValueChanged;
            _referenceAmplitude.PropertyChanged += OnReferenceAmplitudeChanged;
            RegisterToAxisEvents(_ultrasoundAxis);
            RegisterToAxisEvents(_amplitudeAxis);
        }

        private void RegisterToAxisEvents(IAxis axis)
        {
            axis.Start.PropertyChanged += OnAxisChanged;
            axis.Range.PropertyChanged += OnAxisChanged;
        }

        private void OnReferenceAmplitudeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the Value property move the curve, so notifications about any other
            // property are ignored.
            if (e.PropertyName != nameof(IValueProperty.Value))
                return;

            UpdatePoints();
        }

        private void OnSizingCurveChanged()
        {
            UpdatePoints();
        }

        private void OnSelectedPointIndexValueChanged(object sender, EventArgs e)
        {
            RaiseChangedEvent();
        }

        private void OnAxisChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IValueProperty.Value))
            {
                return;
            }

            UpdatePoints();
        }

        /// <summary>
        /// Each source is null-checked because this runs from Initialize and Dispose before
        /// anything may have been assigned.
        /// </summary>
        private void UnregisterFromEvents()
        {
            if (_sizingCurve != null)
                _sizingCurve.Changed -= OnSizingCurveChanged;

            if (_selectedPointIndex != null)
                _selectedPointIndex.ValueChanged -= OnSelectedPointIndexValueChanged;

            if (_referenceAmplitude != null)
                _referenceAmplitude.PropertyChanged -= OnReferenceAmplitudeChanged;

            if (_ultrasoundAxis != null)
                UnregisterFromAxisEvents(_ultrasoundAxis);

            if (_amplitudeAxis != null)
                UnregisterFromAxisEvents(_amplitudeAxis);
        }

        private void UnregisterFromAxisEvents(IAxis axis)
        {
            axis.Start.PropertyChanged -= OnAxisChanged;
            axis.Range.PropertyChanged -= OnAxisChanged;
        }

        public void UpdatePoints()
        {
            // In a group whose sizing curve is synchronized, and with A-scan synchronization off,
            // X is taken relative to the range alone, ignoring the axis start; otherwise the axis
            // start is subtracted first.
            if (_group.IsSizingCurveSynchronized() && !_isAscanSynchronized)
                RatioOfXAxisValues = _sizingCurve.Points.Select(pt => GetRatioOnUltrasoundAxis(pt.Position)).ToList();
            else
                RatioOfXAxisValues =
                    _sizingCurve.Points.Select(pt => GetRatioOnUltrasoundAxisFromAxisStart(pt.Position)).ToList();


            // Amplitudes always go through the ratio-to-amplitude converter and then the
            // from-start formula, whatever the X-axis mode.
            RatioOfYAxisValues = _sizingCurve.Points.Select(pt => GetRatioOnAmplitudeAxis(pt.Value)).ToList();
            RaiseChangedEvent();
        }

        private void RaiseChangedEvent()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private double GetRatioOnUltrasoundAxis(double positionInSeconds)
        {
            return GetRatioOnAxis(_ultrasoundPositionConverter.Convert(positionInSeconds), _ultrasoundAxis);
        }

        private double GetRatioOnUltrasoundAxisFromAxisStart(double positionInSeconds)
        {
            return GetRatioOnAxisFromStart(_ultrasoundPositionConverter.Convert(positionInSeconds), _ultrasoundAxis);
        }

        private double GetRatioOnAmplitudeAxis(double amplitudeRatio)
        {
            return GetRatioOnAxisFromStart(_amplitudeRatioToAmplitudeConverter.Convert(amplitudeRatio), _amplitudeAxis);
        }

        /// <summary>
        /// With range 50, a converted value of 35 gives 0.7 whatever the axis start is.
        /// </summary>
        private static double GetRatioOnAxis(double value, IAxis axis)
        {
            return value / axis.Range.Value;
        }

        /// <summary>
        /// With start 10 and range 50, a value of 35 gives (35 - 10) / 50 = 0.5; values outside the
        /// axis give ratios below 0 or above 1.
        /// </summary>
        private static double GetRatioOnAxisFromStart(double value, IAxis axis)
        {
            return (value - axis.Start.Value) / axis.Range.Value;
        }
    }
}
