/*
 * Wraps a replaceable ISizingCurve and forwards every member to it, returning fixed defaults
 * (false, null, -1 or SizingType.None) while none is set. It re-raises the wrapped curve's Changed
 * event, and it also raises Changed on every SetSizingCurve call, including a call with null.
 */
using System;
using System.Collections.Generic;
using Minoza.Model.Layout.Scans;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.Layout.Overlays
{
    public class SizingCurveDecorator : ISizingCurve
    {
        private ISizingCurve _decoratedSizingCurve;

        public bool IsVisible => _decoratedSizingCurve != null && _decoratedSizingCurve.IsVisible;
        /// <summary>
        /// This is copied from the new curve inside SetSizingCurve and not read live, so a later
        /// change on the wrapped curve is not reflected until the next SetSizingCurve.
        /// </summary>
        public bool NeedToExtendCurve { get; private set; }

        public IReadOnlyList<double> RatioOfXAxisValues => _decoratedSizingCurve?.RatioOfXAxisValues;

        public IReadOnlyList<double> RatioOfYAxisValues => _decoratedSizingCurve?.RatioOfYAxisValues;

        public int SelectedPointIndex => _decoratedSizingCurve?.SelectedPointIndex ?? -1;

        public ICompliance Compliance => _decoratedSizingCurve?.Compliance;

        public bool DisplayPoints => _decoratedSizingCurve != null && _decoratedSizingCurve.DisplayPoints;

        public SizingType SizingType => _decoratedSizingCurve?.SizingType ?? SizingType.None;

        public bool ShowReferenceAmplitudeLine => _decoratedSizingCurve != null &&
                                                  _decoratedSizingCurve.ShowReferenceAmplitudeLine;

        public event EventHandler Changed;

        public void Dispose()
        {
            UnregisterFromEvent();
        }

        public void SetSizingCurve(ISizingCurve sizingCurve)
        {
            // The handler is detached from the old curve before replacing it, so the old curve
            // cannot raise this decorator's Changed any more.
            UnregisterFromEvent();
            _decoratedSizingCurve = sizingCurve;
            NeedToExtendCurve = sizingCurve != null && sizingCurve.NeedToExtendCurve;
            if (_decoratedSizingCurve != null)
                _decoratedSizingCurve.Changed += OnDecoratedSizingCurveChanged;
            RaiseChanged();
        }

        private void UnregisterFromEvent()
        {
            if (_decoratedSizingCurve != null)
                _decoratedSizingCurve.Changed -= OnDecoratedSizingCurveChanged;
        }

        private void OnDecoratedSizingCurveChanged(object sender, EventArgs e)
        {
            RaiseChanged();
        }

        private void RaiseChanged()
        {
            // Subscribers receive null event arguments, not EventArgs.Empty.
            Changed?.Invoke(this, null);
        }

        public IReadOnlyList<double> GetRatioOfXAxisComplianceValues(int complianceOffset)
        {
            return _decoratedSizingCurve?.GetRatioOfXAxisComplianceValues(complianceOffset);
        }

        public IReadOnlyList<double> GetRatioOfYAxisComplianceValues(int complianceOffset)
        {
            return _decoratedSizingCurve?.GetRatioOfYAxisComplianceValues(complianceOffset);
        }

        public double GetRatioOfYAxisReferenceAmplitude()
        {
            // -1 stands for "no curve" here, the same default that SelectedPointIndex uses.
            return _decoratedSizingCurve?.GetRatioOfYAxisReferenceAmplitude() ?? -1;
        }

        public double GetRatioOfYAxisReferenceAmplitudeForCompliance(int complianceOffsetIndex)
        {
            return _decoratedSizingCurve?.GetRatioOfYAxisReferenceAmplitudeForCompliance(complianceOffsetIndex) ?? -1;
        }
    }
}
