/*
 * Builds a polyline of normalized points from a sizing curve, either as the main curve (index -1,
 * red) or as an offset curve at a given index into the compliance offsets (white).
 * BindToConfiguration stores the compliance, sizing curve, A-scan window and amplitude axis,
 * computes the points and subscribes to changes. Each change recomputes all points and raises
 * Changed. UnbindFromConfiguration, also used by Dispose, detaches, clears the points and raises
 * Changed. Points map sizing positions onto the window horizontally and sizing values onto the
 * amplitude axis range vertically, scaled by the decibel offset.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.Layout.Overlays.UpdatablePolyline
{
    public sealed class DgsCurve : IUpdatablePolyline
    {
        public event Action Changed;

        public Boolean HollowAppearance => true;
        public Boolean DisplayPoints => false;
        public Int32 Thickness => 1;
        public Color Color { get; }
        public Color PointColor => Color;
        public Color ActivePointColor => UltrasoundColors.White;
        public Int32 PointSize => 5;
        public Int32 ActivePointSize => 5;
        public Int32 ActivePointIndex => -1;
        public IReadOnlyList<TwoDimensionalPoint> Points => _points;

        /// <summary>
        /// Index -1 marks the main curve, which has no entry in the offsets and a fixed 0 dB
        /// offset.
        /// </summary>
        private Boolean IsMainCurve => -1 == _curveIndex;

        public DgsCurve(Int32 curveIndex)
        {
            _curveIndex = curveIndex;
            Color = GetColor();
        }

        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        /// <summary>
        /// Detaching from the previous sources first keeps them from triggering updates after they
        /// are replaced. The points are computed before the new subscriptions are made.
        /// </summary>
        public void BindToConfiguration(ICompliance compliance, IReadOnlySizingCurve sizingCurve,
            IAscanWindowReaderForContext ascanWindowReader, IAxis amplitudeAxis)
        {
            UnregisterFromEvents();

            _compliance = compliance;
            _sizingCurve = sizingCurve;
            _ascanWindowReader = ascanWindowReader;
            _amplitudeAxis = amplitudeAxis;

            UpdatePoints();

            RegisterToEvents();
        }

        public void UnbindFromConfiguration()
        {
            UnregisterFromEvents();

            _compliance = null;
            _sizingCurve = null;
            _ascanWindowReader = null;
            _amplitudeAxis = null;

            _points.Clear();
            RaiseChangedEvent();
        }

        /// <summary>
        /// The main curve never listens to offset changes, because its offset is always 0 dB.
        /// </summary>
        private void RegisterToEvents()
        {
            if (null != _compliance && !IsMainCurve)
            {
                _compliance.Offsets.CollectionChanged += OnOffsetsCollectionChanged;
            }

            if (null != _sizingCurve)
            {
                _sizingCurve.Changed += OnSizingCurveChanged;
            }
        }

        private void UnregisterFromEvents()
        {
            if (null != _compliance)
            {
                _compliance.Offsets.CollectionChanged -= OnOffsetsCollectionChanged;
            }

            if (null != _sizingCurve)
            {
                _sizingCurve.Changed -= OnSizingCurveChanged;
            }
        }

        private void OnOffsetsCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // A replacement of a single offset at another index is ignored; any other change
            // recomputes the points.
            if (NotifyCollectionChangedAction.Replace == e.Action && e.NewStartingIndex >= 0
                && e.NewStartingIndex != _curveIndex)
            {
                return;
            }

            UpdatePoints();
        }

        private void OnSizingCurveChanged()
        {
            UpdatePoints();
        }

        /// <summary>
        /// The list is rebuilt from scratch on every change, and Changed is raised even when no
        /// points result.
        /// </summary>
        private void UpdatePoints()
        {
            _points.Clear();

            AppendPoints();

            RaiseChangedEvent();
        }

        private Double GetOffsetInDb()
        {
            if (IsMainCurve)
            {
                return 0.0;
            }

            return _compliance.Offsets[_curveIndex];
        }

        /// <summary>
        /// Any missing compliance, sizing curve or amplitude axis, or a sizing curve that reports
        /// itself as default, leaves the list empty.
        /// </summary>
        private void AppendPoints()
        {
            if (null == _compliance)
            {
                return;
            }

            if (null == _sizingCurve)
            {
                return;
            }

            if (null == _amplitudeAxis)
            {
                return;
            }

            if (_sizingCurve.IsDefaultCurve())
            {
                return;
            }

            Double offsetInDb = GetOffsetInDb();

            // An offset curve whose offset is exactly 0 dB stays empty.
            if (!IsMainCurve && 0.0 == offsetInDb)
            {
                return;
            }

            // Converts decibels to an amplitude ratio: 6 dB gives about 1.995 and -6 dB about
            // 0.501.
            Double offsetRatio = Math.Pow(10.0, offsetInDb / 20.0);

            // The factor comes from the start's unit and is also applied to the range, so both
            // must share a unit. The curve's positions are seconds of full path.
            Double conversionFactor = UnitUtils.GetConversionFactor(_ascanWindowReader.StartInTime.Unit, UnitType.Second);

            Double startInSeconds = _ascanWindowReader.StartInTime.Value * conversionFactor;
            Double rangeInSeconds = _ascanWindowReader.RangeInTime.Value * conversionFactor;

            Double amplitudeRange = _amplitudeAxis.Range.Value;

            foreach (IReadOnlySizingPoint sizingPoint in _sizingCurve.Points)
            {
                // Example: if the start is 10 and the range 20 in microseconds, the factor is
                // 1e-6, so a point at 2e-5 s maps to u = (2e-5 - 1e-5) / 2e-5 = 0.5. A value of 40
                // on an amplitude range of 100 at 0 dB gives v = 0.4.
                Double u = (sizingPoint.Position - startInSeconds) / rangeInSeconds;
                Double v = (sizingPoint.Value / amplitudeRange) * offsetRatio;

                _points.Add(new TwoDimensionalPoint(u, v));
            }
        }

        private Color GetColor()
        {
            if (IsMainCurve)
            {
                return UltrasoundColors.Red;
            }

            return UltrasoundColors.White;
        }

        private void RaiseChangedEvent()
        {
            Changed?.Invoke();
        }

        private readonly Int32 _curveIndex;

        private ICompliance _compliance;
        private IReadOnlySizingCurve _sizingCurve;
        private IAscanWindowReaderForContext _ascanWindowReader;
        private IAxis _amplitudeAxis;

        private readonly List<TwoDimensionalPoint> _points = new List<TwoDimensionalPoint>();
    }
}
