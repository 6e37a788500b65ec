/*
 * Computes red marker positions for the last point of each near-field segment, as ratios along a
 * horizontal and a vertical axis, and raises Changed after every recomputation.
 * BindToConfiguration stores the axes, near field, perspective and patch, hooks the axis
 * Start/Range and near-field change events, then runs Update. The event handlers and
 * SetPerspective all go through that same Update. UnbindFromConfiguration, which Dispose also
 * calls, detaches the handlers and drops the references, so a bind has to come before any Update.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;
using BaseUtil.Net.Value.Presentation;
using ValueProperty = BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Overlays.PointsIndicator
{
    using Layout = Minoza.Model.Layout;

    internal class NearFieldEndPoints : ITwoDimensionalPointsIndicator
    {
        private IAxis _verticalAxis;
        private IAxis _horizontalAxis;
        /// <summary>
        /// Rebuilt in place by Update. PointPositions exposes this same list, so a holder sees its
        /// contents change rather than receiving a new list. It is null after unbinding.
        /// </summary>
        private List<TwoDimensionalPoint> _pointsPosition;
        private IThreeDimensionalSegment _nearField;
        private Perspective _perspective;
        private IGlobalPatch _globalPatch;
        /// <summary>
        /// Multiplies the patch's secondary axis reference before that reference is added to each
        /// end point's index: 1 for metric, 0.0393701 for any other unit system.
        /// </summary>
        private double _displayUnitConversionFactor;

        public event Action Changed;

        /// <summary>
        /// Markers exist only when a near field is bound, it is visible and the perspective is
        /// Side; otherwise Update leaves the list empty.
        /// </summary>
        public bool IsVisible => _nearField != null && _nearField.IsVisible && _perspective == Perspective.Side;

        public Color Color => UltrasoundColors.Red;

        public IReadOnlyList<TwoDimensionalPoint> PointPositions => _pointsPosition;

        public void BindToConfiguration(IAxis verticalAxis, IAxis horizontalAxis, IThreeDimensionalSegment nearField, Perspective perspective,
                                        IGlobalPatch globalPatch, UnitSystem displaySettingsUnitSystem)
        {
            // Detaches handlers from the previously bound axes and near field before the fields
            // are overwritten, so a rebind does not leave old sources calling Update.
            UnsubscribeFromEvents();

            _verticalAxis = verticalAxis;
            _horizontalAxis = horizontalAxis;
            _pointsPosition = new List<TwoDimensionalPoint>();
            _nearField = nearField;
            _perspective = perspective;
            _globalPatch = globalPatch;
            // Example: a secondary axis reference of 12 stays 12 under metric and becomes about
            // 0.47 otherwise.
            _displayUnitConversionFactor = displaySettingsUnitSystem == UnitSystem.Metric ? 1 : 0.0393701;

            SubscribeToEvents();
            // The initial computation makes PointPositions valid as soon as binding returns.
            Update();
        }

        public void UnbindFromConfiguration()
        {
            UnsubscribeFromEvents();

            _verticalAxis = null;
            _horizontalAxis = null;
            _nearField = null;
            // Clearing before nulling empties the list for anyone still holding it through
            // PointPositions.
            _pointsPosition?.Clear();
            _pointsPosition = null;

            _globalPatch = null;
        }

        public void SetPerspective(Layout.Perspective perspective)
        {
            // An unchanged perspective causes no recomputation and no Changed event.
            if (_perspective == perspective)
            {
                return;
            }

            _perspective = perspective;
            Update();
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_nearField", Justification = "References cleared in UnbindFromConfiguration")]
        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        private void SubscribeToEvents()
        {
            if (_horizontalAxis != null)
            {
                _horizontalAxis.Start.PropertyChanged += OnAxisPropertyChanged;
                _horizontalAxis.Range.PropertyChanged += OnAxisPropertyChanged;
            }

            if (_verticalAxis != null)
            {
                _verticalAxis.Start.PropertyChanged += OnAxisPropertyChanged;
                _verticalAxis.Range.PropertyChanged += OnAxisPropertyChanged;
            }

            if (_nearField != null)
            {
                _nearField.Changed += OnNearFieldChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (_horizontalAxis != null)
            {
                _horizontalAxis.Start.PropertyChanged -= OnAxisPropertyChanged;
                _horizontalAxis.Range.PropertyChanged -= OnAxisPropertyChanged;
            }

            if (_verticalAxis != null)
            {
                _verticalAxis.Start.PropertyChanged -= OnAxisPropertyChanged;
                _verticalAxis.Range.PropertyChanged -= OnAxisPropertyChanged;
            }

            if (_nearField != null)
            {
                _nearField.Changed -= OnNearFieldChanged;
            }
        }

        private void OnNearFieldChanged()
        {
            Update();
        }

        private void OnAxisPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to the Value property trigger a recomputation; other notifications from
            // Start or Range are ignored.
            if (e.PropertyName != nameof(ValueProperty.INumericProperty<double>.Value))
            {
                return;
            }

            Update();
        }

        public void Update()
        {
            // Clearing first means the hidden case still produces an empty list, and Changed is
            // still raised.
            _pointsPosition.Clear();

            // The patch is read before the visibility check, so it must be bound whenever Update
            // runs, even when nothing will be drawn.
            double secondaryAxisReference = _globalPatch.SecondaryAxisReference * _displayUnitConversionFactor;

            if (IsVisible)
            {
                foreach (IReadOnlyList<Model.Data.VolumePosition> segment in _nearField.SegmentPositions)
                {
                    // Empty segments add no point, so the list can hold fewer entries than there
                    // are segments.
                    if (segment.Count == 0)
                    {
                        continue;
                    }

                    Model.Data.VolumePosition endPoint = segment[segment.Count - 1];

                    // The horizontal value is the index shifted by the converted reference.
                    // Example: index 20 with reference 5 under metric gives 25, which is then
                    // mapped to a ratio of the horizontal axis.
                    double x = _horizontalAxis.ConvertValueToRatio(endPoint.Index + secondaryAxisReference);
                    double y = _verticalAxis.ConvertValueToRatio(endPoint.Depth);

                    var pointPosition = new TwoDimensionalPoint(x, y);
                    _pointsPosition.Add(pointPosition);
                }
            }

            RaiseChangedEvent();
        }

        private void RaiseChangedEvent()
        {
            Changed?.Invoke();
        }
    }
}
