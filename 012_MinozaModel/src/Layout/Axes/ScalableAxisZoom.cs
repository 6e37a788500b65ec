namespace Minoza.Model.Layout.Axes
{
    using System;
    using Minoza.Model.Layout;
    using Minoza.Model.Tool;
    using Minoza.Model.UltrasoundTechnology.Zoom;
    using BaseUtil.Net.Disposable;
    using BaseUtil.Net.Math;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;


    /// <summary>
    /// Represents a scalable axis zoom whose zoom factor and pan is indicated by another axis.
    /// </summary>
    /// <remarks>
    /// Typically used when the zoom applied on an axis is dependent on the zoom applied on another axis for the
    /// display of different dimensions of data.
    /// For example, when the scan path axis is zoomed in by a factor 2, we want the volume axis to be zoomed
    /// accordingly so that it represents the same amount of data.
    /// When no zoom is applied on the scan path axis, the zoom factor of the volume axis should also be 1.
    /// </remarks>
    internal sealed class ScalableAxisZoom : AxisZoomBase
    {
        /// <summary>
        /// Backs PanFactor and PanPercent; its getter reads _panFactor, so the field must be
        /// assigned before change notifications are raised.
        /// </summary>
        private readonly BoundedValue<double> _panFactorBoundedValue;

        /// <inheritdoc />
        public override double ZoomFactor
        {
            get => _zoomFactor;
            set
            {
                // Clamped to the range 1 to 10000, where 1 shows the whole axis; values outside
                // are pulled to the nearest limit, not rejected.
                var zoomFactor = Clipping.Clip(value, 1d, 10000d);
                // No event is raised when the clamped value matches the current one, so setting an
                // out-of-range value twice notifies only once.
                if (Comparison.AreApproximatelyEqual(zoomFactor, _zoomFactor))
                {
                    return;
                }

                _zoomFactor = zoomFactor;
                RaiseZoomFactorChanged();
            }
        }

        /// <inheritdoc />
        public override double ZoomedInPercent
        {
            get => ConvertToZoomedInPercent(_zoomFactor);
            set
            {
                // The percentage is converted back to a factor before clamping, so both setters
                // keep the same 1 to 10000 range.
                var zoomFactor = Clipping.Clip(ConvertBackFromZoomPercent(value), 1d, 10000d);
                if (Comparison.AreApproximatelyEqual(zoomFactor, _zoomFactor))
                {
                    return;
                }

                _zoomFactor = zoomFactor;
                // Both events are raised because a change in percent is always a change in factor
                // as well.
                RaiseZoomedInPercentChanged();
                RaiseZoomFactorChanged();
            }
        }

        /// <inheritdoc />
        public override INumericProperty<double> PanFactor { get; }

        /// <inheritdoc />
        public override INumericProperty<double> PanPercent { get; }

        private readonly IAxis _referenceAxis;
        private readonly IAxis _scalingAxis;

        private double _zoomFactor;
        private double _panFactor;

        private PropertyChangeActionTrigger _panFactorObserver;

        private readonly DisposableComposite _disposables = new DisposableComposite();

        /// <summary>
        /// Initializes a new instance of the <see cref="ScalableAxisZoom"/> class.
        /// </summary>
        /// <param name="referenceAxis">The axis used as a reference for the scaling.</param>
        /// <param name="scalingAxis">The axis which has its zoom controlled by the scaling.</param>
        /// <param name="referenceZoomPan">The zoom pan indicating the zoom factor and pan factor of the reference axis.</param>
        /// <param name="zoomPanIdentifier">The identifier of the <paramref name="referenceZoomPan"/>.</param>
        /// <param name="zoomCommand">The command used to zoom on the <paramref name="scalingAxis"/>.</param>
        public ScalableAxisZoom(
            IAxis referenceAxis,
            IAxis scalingAxis,
            Minoza.Model.UltrasoundTechnology.Zoom.IReadOnlyZoomPan referenceZoomPan,
            ZoomPanIdentifier zoomPanIdentifier,
            IZoomCommand zoomCommand)
            : base(referenceAxis, referenceZoomPan, zoomPanIdentifier, zoomCommand)
        {
            // referenceAxis is not checked here because the base constructor receives it first; a
            // null there would fail at the Type comparison below.
            if (scalingAxis == null)
            {
                throw new ArgumentNullException(nameof(scalingAxis));
            }

            // The scaling only makes sense between axes of one kind, since limits of one axis are
            // projected onto the other.
            if (referenceAxis.Type != scalingAxis.Type)
            {
                throw new ArgumentException(
                    $"Both the reference and the scaling axes are expected to be of the same type. " +
                    $"[ReferenceAxis={referenceAxis.Type}, ScalingAxis={scalingAxis.Type}]");
            }

            _referenceAxis = referenceAxis;
            _scalingAxis = scalingAxis;

            // Starts from the reference zoom pan scaled to this axis; the scaled values are recomputed
            // when a reference or scaling axis limit or the reference zoom pan changes.
            _zoomFactor = GetScaledZoomFactor();
            _panFactor = GetScaledPanFactor();

            // Must run before the properties below, which wrap this bounded value, and before
            // subscribing, since update handlers notify through it.
            _panFactorBoundedValue = CreatePanFactorBoundedValue();
            PanFactor = CreatePanFactorProperty(_panFactorBoundedValue);
            PanPercent = CreatePanPercentProperty(_panFactorBoundedValue);

            SubscribeToReferenceAxisEvents();
            SubscribeToScalingAxisEvents();
            SubscribeToReferenceZoomPanEvents();
        }

        /// <inheritdoc />
        public override void SetZoomPan(double zoomFactor, double panFactor)
        {
            // Throws when the axis cannot be zoomed, before any state changes.
            EnsureIsZoomable();
            ZoomPanUtils.EnsureZoomAndPanFactorAreValid(zoomFactor, panFactor);

            // If the zoom factor is 1, the pan factor should be interpreted as 0 for the zoom and pan to be the default.
            if (Comparison.AreApproximatelyEqual(zoomFactor, 1d))
            {
                // Zoom 1 goes through Reset so any pan passed in is dropped rather than stored
                // alongside a full view.
                Reset();
            }
            else
            {
                // Convert the proposed zoom pan on the scaling axis to a zoom pan on the reference axis.
                ZoomPanUtils.CalculateZoomedLimitsFromLimitsAndFactors(
                    _referenceAxis.Start.Value,
                    _referenceAxis.End.Value,
                    zoomFactor,
                    panFactor,
                    out var scalingZoomedStart,
                    out var scalingZoomedEnd);

                // Worked case: reference axis 0 to 100 zoomed by 2 with pan 0 gives 0 to 50; on a
                // scaling axis 0 to 200 that span is a zoom factor of 4.
                var referenceZoomFactor = ZoomPanUtils.CalculateZoomFactor(
                    _scalingAxis.Start.Value, _scalingAxis.End.Value, scalingZoomedStart, scalingZoomedEnd);
                var referencePanFactor = ZoomPanUtils.CalculatePanFactor(
                    _scalingAxis.Start.Value, _scalingAxis.End.Value, scalingZoomedStart, scalingZoomedEnd);

                // The reference is set to the converted values; its change events then come back
                // through UpdateZoomAndPanFactors, which recomputes this zoom from the reference as
                // clipped to its limits.
                base.SetZoomPan(referenceZoomFactor, referencePanFactor);

                // Local state is updated and notified after the reference is driven, so the zoom pan
                // asked for is kept whether or not the reference changed (a first zoom after a reset
                // changes it, the same zoom repeated does not).
                var zoomFactorChanged = !Comparison.AreApproximatelyEqual(_zoomFactor, zoomFactor);
                _zoomFactor = zoomFactor;

                var panFactorChanged = !Comparison.AreApproximatelyEqual(_panFactor, panFactor);
                _panFactor = panFactor;

                if (zoomFactorChanged)
                {
                    RaiseZoomFactorChanged();
                }
                if (panFactorChanged)
                {
                    // Pan changes are published through the bounded value, which refreshes both
                    // PanFactor and PanPercent.
                    _panFactorBoundedValue.NotifyValuePropertyChanged();
                }
            }
        }

        /// <inheritdoc />
        public override void UpdateReferenceZoomPan(
            ZoomPanIdentifier zoomPanIdentifier,
            IReadOnlyZoomPan referenceZoomPan)
        {
            // Unsubscribing first keeps the old reference from calling back once it is replaced,
            // and keeps handlers from being attached twice.
            UnsubscribeFromReferenceZoomPanEvents();
            base.UpdateReferenceZoomPan(zoomPanIdentifier, referenceZoomPan);
            // Recomputes at once so the factors follow the new reference without waiting for its
            // next change.
            UpdateZoomAndPanFactors();
            SubscribeToReferenceZoomPanEvents();
        }

        /// <inheritdoc />
        protected override double GetZoomFactor()
        {
            return _zoomFactor;
        }

        /// <inheritdoc />
        protected override double GetPanFactor()
        {
            return _panFactor;
        }

        /// <inheritdoc />
        protected override void GetAxisLimits(out double axisStart, out double axisEnd)
        {
            // Limits come from the scaling axis, not the reference axis passed to the base class,
            // because this zoom describes the scaling axis.
            axisStart = _scalingAxis.Start.Value;
            axisEnd = _scalingAxis.End.Value;
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard makes a second Dispose call a no-op for the parts released
            // here.
            if (disposing && !IsDisposed)
            {
                // Removes the four axis limit observers so neither axis keeps this instance alive.
                _disposables.Dispose();
                UnsubscribeFromReferenceZoomPanEvents();
                _panFactorBoundedValue.Dispose();
            }

            base.Dispose(disposing);
        }

        private void SubscribeToReferenceZoomPanEvents()
        {
            // Zoom and pan of the reference are watched separately; either one alone changes the
            // projected span.
            ReferenceZoomPan.ZoomFactorChanged += UpdateZoomAndPanFactors;

            // The lambda parameter is named zoomFactor but receives the pan value, which is
            // ignored; only the fact of a change matters.
            _panFactorObserver = new PropertyChangeActionTrigger(
                ReferenceZoomPan.PanFactor,
                nameof(ReferenceZoomPan.PanFactor.Value),
                zoomFactor => UpdateZoomAndPanFactors());
        }

        private void UnsubscribeFromReferenceZoomPanEvents()
        {
            // Null-conditional because this is reached during disposal and re-subscription, and an
            // observer may not exist yet.
            _panFactorObserver?.Dispose();
            ReferenceZoomPan.ZoomFactorChanged -= UpdateZoomAndPanFactors;
        }

        private void SubscribeToReferenceAxisEvents()
        {
            // Any change to either axis limit alters the ratio between the two axes, so all four
            // limits trigger a recompute.
            var referenceAxisStartObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_referenceAxis.Start,
                start => UpdateZoomAndPanFactors());
            _disposables.Add(referenceAxisStartObserver);

            var referenceAxisEndObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_referenceAxis.End,
                end => UpdateZoomAndPanFactors());
            _disposables.Add(referenceAxisEndObserver);
        }

        private void SubscribeToScalingAxisEvents()
        {
            var scalingAxisStartObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_scalingAxis.Start,
                start => UpdateZoomAndPanFactors());
            _disposables.Add(scalingAxisStartObserver);

            var scalingAxisEndObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_scalingAxis.End,
                end => UpdateZoomAndPanFactors());
            _disposables.Add(scalingAxisEndObserver);
        }

        private void UpdateZoomAndPanFactors()
        {
            // Both values are computed and stored before any event is raised, so a handler never
            // sees a new zoom beside a stale pan.
            var zoomFactor = GetScaledZoomFactor();
            var zoomFactorChanged = !Comparison.AreApproximatelyEqual(_zoomFactor, zoomFactor);
            _zoomFactor = zoomFactor;

            var panFactor = GetScaledPanFactor();
            var panFactorChanged = !Comparison.AreApproximatelyEqual(_panFactor, panFactor);
            _panFactor = panFactor;

            if (zoomFactorChanged)
            {
                RaiseZoomFactorChanged();
            }
            if (panFactorChanged)
            {
                _panFactorBoundedValue.NotifyValuePropertyChanged();
            }
        }

        private double GetScaledZoomFactor()
        {
            // The reference zoom pan is applied to the scaling axis limits and the resulting span
            // is measured against the reference axis, the reverse of SetZoomPan.
            ZoomPanUtils.CalculateZoomedLimitsFromLimitsAndFactors(
                   _scalingAxis.Start.Value,
                   _scalingAxis.End.Value,
                   ReferenceZoomPan.ZoomFactor,
                   ReferenceZoomPan.PanFactor.Value,
                   out var scalingZoomedStart,
                   out var scalingZoomedEnd);

            var scaledZoomFactor = ZoomPanUtils.CalculateZoomFactor(
                _referenceAxis.Start.Value, _referenceAxis.End.Value, scalingZoomedStart, scalingZoomedEnd);
            // The projected span can exceed the reference axis when the scaling axis is longer,
            // which would give a factor below 1; clamping shows the whole axis instead.
            return Clipping.Clip(scaledZoomFactor, 1d, 10000d);
        }

        private double GetScaledPanFactor()
        {
            ZoomPanUtils.CalculateZoomedLimitsFromLimitsAndFactors(
                   _scalingAxis.Start.Value,
                   _scalingAxis.End.Value,
                   ReferenceZoomPan.ZoomFactor,
                   ReferenceZoomPan.PanFactor.Value,
                   out var scalingZoomedStart,
                   out var scalingZoomedEnd);

            var scaledPanFactor = ZoomPanUtils.CalculatePanFactor(
                _referenceAxis.Start.Value, _referenceAxis.End.Value, scalingZoomedStart, scalingZoomedEnd);
            // Pan is kept in 0 to 1, matching the boundary of the bounded value.
            return Clipping.Clip(scaledPanFactor, 0d, 1d);
        }

        private BoundedValue<double> CreatePanFactorBoundedValue()
        {
            var builder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .SetValue(() => _panFactor, true)
                .SetFullBoundary(0d, 1d);

            return builder.BuildResult("PanFactor");
        }
    }
}
