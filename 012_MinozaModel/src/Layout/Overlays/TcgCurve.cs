// ReSharper disable PossibleMultipleEnumeration

using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


namespace Minoza.Model.Layout.Overlays
{
    /// <summary>
    /// Turns the points of a TCG curve model into axis-relative ratios for drawing, and keeps those
    /// ratios current. The constructor runs Initialize, which stores the axes, compliance,
    /// reference amplitude and group, then calls SetCurveModel. SetCurveModel detaches from the
    /// previous model and attaches to the new one's points and selection, to the reference
    /// amplitude, and to the ultrasound axis Start and Range. A point change or an ultrasound-axis
    /// value change reruns UpdatePoints, which rebuilds both ratio lists, notifies the
    /// overlay-visibility property and raises Changed. Selection and reference-amplitude changes
    /// raise Changed only.
    /// </summary>
    public class TcgCurve : ISizingCurve, IDisposable
    {
        private IAxis _ultrasoundAxis;

        private IAxis _amplitudeAxis;

        private IReadonlyTcg _curveModel;

        private bool _isAscanSynchroOnICrossing;

        private IReadOnlyValueProperty<double> _referenceAmplitude;

        private SimpleValueProperty<bool> _areGainReferenceOverlaysVisible;

        private IGroup _group;



        /// <summary>
        /// Visible only when the curve model is not default and the compliance curve family is not
        /// None.
        /// </summary>
        public bool IsVisible => !_curveModel.IsDefault && Compliance.CurveFamily.Value != CurveFamilyType.None;

        public bool NeedToExtendCurve => true;

        public IReadOnlyList<double> RatioOfXAxisValues { get; private set; } = new List<double>();

        public IReadOnlyList<double> RatioOfYAxisValues { get; private set; } = new List<double>();

        public ICompliance Compliance { get; private set; }

        /// <summary>
        /// Starts at -1. UpdateSelectedIndex leaves it unchanged when there is no selection or no
        /// points, so it keeps its previous value in those cases.
        /// </summary>
        public int SelectedPointIndex { get; private set; } = -1;

        public bool DisplayPoints => true;

        public SizingType SizingType => SizingType.TimeCorrectedGain;

        public bool ShowReferenceAmplitudeLine => true;

        /// <summary>
        /// constructor
        /// </summary>
        /// 
        public TcgCurve(IReadonlyTcg curveModel, IAxis ultrasoundAxis, IAxis amplitudeAxis, SimpleValueProperty<bool> areGainReferenceOverlaysVisible, ICompliance compliance, IReadOnlyValueProperty<double> referenceAmplitude, IGroup targetGroup)
            => Initialize(curveModel, ultrasoundAxis, amplitudeAxis, areGainReferenceOverlaysVisible, compliance, referenceAmplitude, targetGroup);



        // IDisposable

        public void Dispose()
        {
            UnregisterToAxisEvents();
            StopObservingCurve();
        }



        // public/internal

        public event EventHandler Changed;

        /// <summary>
        /// The fields must be assigned before SetCurveModel, because subscribing reads
        /// _referenceAmplitude and the ultrasound axis, and UpdatePoints reads _group and both
        /// axes.
        /// </summary>
        public void Initialize(IReadonlyTcg curveModel, IAxis ultrasoundAxis, IAxis amplitudeAxis, SimpleValueProperty<bool> areGainReferenceOverlaysVisible, ICompliance compliance, IReadOnlyValueProperty<double> referenceAmplitude, IGroup targetGroup)
        {
            _ultrasoundAxis = ultrasoundAxis;
            _amplitudeAxis = amplitudeAxis;
            Compliance = compliance;
            _referenceAmplitude = referenceAmplitude;
            _areGainReferenceOverlaysVisible = areGainReferenceOverlaysVisible;
            _group = targetGroup;
            SetCurveModel(curveModel);
        }

        public void SetAScanSynchroOnICrossing(bool isAscanSynchroOnICrossing)
        {
            _isAscanSynchroOnICrossing = isAscanSynchroOnICrossing;
            // Ratios are recomputed only when there are at least two points, because the flag only
            // changes how X ratios are measured.
            if (_curveModel.Points.Count > 1)
            {
                UpdatePoints();
            }
        }

        public IReadOnlyList<double> GetRatioOfXAxisComplianceValues(int compliance)
        {
            // In synchronized mode, positions are scaled by Range alone, so position 30 on a range
            // of 60 gives 0.5. Otherwise Start is subtracted first: with Start 10, (30 - 10) / 60
            // gives about 0.333.
            if (_group.IsSizingCurveSynchronized() && !_isAscanSynchroOnICrossing)
            {
                return _curveModel.Points.Select(pt => GetRatio(pt.Position, _ultrasoundAxis)).ToList();
            }
            return _curveModel.Points.Select(pt => GetRatioFromAxisStart(pt.Position, _ultrasoundAxis)).ToList();
        }

        public IReadOnlyList<double> GetRatioOfYAxisComplianceValues(int compliance)
        {
            // An out-of-range compliance index falls back to offset 0. For example, with three
            // offsets, compliance 3 uses Offsets[0].
            int complianceOffsetIndex = Compliance.Offsets.Count <= compliance ? 0 : compliance;
            // Converts a decibel offset to an amplitude factor with 10^(dB/20). For example, +6 dB
            // gives about 1.995 and -6 dB gives about 0.501.
            double offsetRatio = Math.Pow(10.0, Compliance.Offsets[complianceOffsetIndex] / 20.0);
            return _curveModel.Points.Select(pt => GetRatioFromAxisStart(pt.Value, _amplitudeAxis) * offsetRatio).ToList();
        }

        public double GetRatioOfYAxisReferenceAmplitude()
        {
            return GetRatioFromAxisStart(_referenceAmplitude.Value, _amplitudeAxis);
        }

        public double GetRatioOfYAxisReferenceAmplitudeForCompliance(int complianceOffsetIndex)
        {
            var reference = GetRatioFromAxisStart(_referenceAmplitude.Value, _amplitudeAxis);
            // Unlike the per-point variant, the index is used directly, with no fallback to 0.
            var offset = Compliance.Offsets[complianceOffsetIndex];
            double offsetRatio = Math.Pow(10.0, offset / 20.0);
            return reference * offsetRatio;
        }



        // Events

        private void StartObservingCurve(IReadonlyTcg curveModel)
        {
            if (curveModel == null)
            {
                // Throws before assignment, so after a failed SetCurveModel the model stays null,
                // because StopObservingCurve has already cleared it.
                throw new ArgumentNullException(nameof(curveModel));
            }

            _curveModel = curveModel;

            if (_curveModel != null)
            {
                _curveModel.CurrentSelectionChanged += HandleSelectionChange;
                _curveModel.Points.CollectionChanged += OnPointCollectionChanged;
            }

            _referenceAmplitude.PropertyChanged += OnReferenceAmplitudeChanged;
            RegisterToAxisEvents();
        }

        private void StopObservingCurve()
        {
            UnregisterToAxisEvents();
            _referenceAmplitude.PropertyChanged -= OnReferenceAmplitudeChanged;
            if (_curveModel != null) // disposed in initial state
            {
                _curveModel.Points.CollectionChanged -= OnPointCollectionChanged;
                _curveModel.CurrentSelectionChanged -= HandleSelectionChange;
            }

            // Clearing the model lets a later StopObservingCurve, for example from Dispose, skip
            // detaching from the model's handlers.
            _curveModel = null;
        }

        public void SetCurveModel(IReadonlyTcg curveModel)
        {
            // Stopping first detaches the old model and avoids attaching the reference-amplitude
            // and axis handlers twice.
            StopObservingCurve();
            StartObservingCurve(curveModel);
            UpdatePoints();
            UpdateSelectedIndex();
        }

        private void HandleSelectionChange()
        {
            UpdateSelectedIndex();
        }

        private void OnPointCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => UpdatePoints();

        private void OnReferenceAmplitudeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes matter. The reference ratio is not cached; it is computed on
            // demand, so listeners just need the Changed event to re-query it.
            if (e.PropertyName == nameof(IReadOnlyValueProperty<double>.Value))
            {
                RaiseChangedEvent();
            }
        }

        public void UpdatePoints()
        {
            if (_group.IsSizingCurveSynchronized() && !_isAscanSynchroOnICrossing)
            {
                RatioOfXAxisValues = _curveModel.Points.Select(pt => GetRatio(pt.Position, _ultrasoundAxis)).ToList();
            }
            else
            {
                RatioOfXAxisValues = _curveModel.Points.Select(pt => GetRatioFromAxisStart(pt.Position, _ultrasoundAxis)).ToList();
            }
            // Y ratios carry no compliance offset; the GetRatioOfYAxisComplianceValues method
            // applies that per compliance. Amplitude-axis changes are not subscribed here.
            RatioOfYAxisValues = _curveModel.Points.Select(pt => GetRatioFromAxisStart(pt.Value, _amplitudeAxis)).ToList();
            // Notifies listeners of the overlay-visibility property so they re-read it after the
            // points change.
            _areGainReferenceOverlaysVisible.NotifyValuePropertyChanged();
            RaiseChangedEvent();
        }

        private void UpdateSelectedIndex()
        {
            if (_curveModel.CurrentSelection != null && _curveModel.Points.Count > 0)
            {
                // Matches by reference, so the selection must be one of the same point instances
                // in the collection.
                SelectedPointIndex = IndexOf(_curveModel.CurrentSelection, _curveModel.Points);
            }
            RaiseChangedEvent();
        }

        private void RegisterToAxisEvents()
        {
            // Start and Range share one handler, because either one changes every X ratio.
            _ultrasoundAxis.Range.PropertyChanged += OnUltrasoundAxisPropertyChanged;
            _ultrasoundAxis.Start.PropertyChanged += OnUltrasoundAxisPropertyChanged;
        }

        private void UnregisterToAxisEvents()
        {
            _ultrasoundAxis.Range.PropertyChanged -= OnUltrasoundAxisPropertyChanged;
            _ultrasoundAxis.Start.PropertyChanged -= OnUltrasoundAxisPropertyChanged;
        }

        private void OnUltrasoundAxisPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IReadOnlyValueProperty<double>.Value))
            {
                UpdatePoints();
            }
        }

        private void RaiseChangedEvent()
        {
            // With no subscribers, Changed is null and nothing is invoked.
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private static double GetRatioFromAxisStart(double value, IAxis axis)
        {
            // Maps a value onto the axis span. For example, value 40 with Start 10 and Range 60
            // gives 0.5. A Range of 0 yields infinity or NaN under double division.
            return (value - axis.Start.Value) / axis.Range.Value;
        }

        private static double GetRatio(double value, IAxis axis)
        {
            return value / axis.Range.Value;
        }

        /// <summary>
        /// Because T is constrained to class, == compares references. When no item matches, it
        /// returns the last index (count - 1), or -1 for an empty sequence.
        /// </summary>
        private static int IndexOf<T>(T value, IEnumerable<T> list) where T : class
        {
            int index = -1;
            foreach (var item in list)
            {
                index += 1;
                if (item == value)
                {
                    return index;
                }
            }

            return index;
        }


    }
}
