/*
 * Stores one view's zoom factor, pan factor and zoomable flag as plain values. The zoom factor is
 * clipped to 1..10000, and ZoomFactorChanged is raised only when the clipped value differs from
 * the current one. The pan factor is a bounded value over 0..1 backed by _panFactorValue. It
 * reports itself read-only while the view is not zoomable or its zoom is within 1e-06 of 1.
 * SetZoomFactor, SetPanFactor, SetZoomAndPanFactors and CopyFrom throw when IsZoomable is false,
 * whereas the ZoomFactor setter and Reset silently do nothing.
 */
using System;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    /// <summary>
    /// A <see cref="IZoomPan"/> object that uses simples get/set values instead of inner state and logic associated.
    /// </summary>
    internal sealed class ZoomPan : IZoomPan
    {
        #region IZoomPan

        public event Action IsZoomableChanged;
        public event Action ZoomFactorChanged;

        private bool _isZoomable;
        public bool IsZoomable
        {
            get => _isZoomable;
            set => SetZoomable(value);
        }

        private double _zoomFactorValue;
        /// <summary>
        /// The setter silently ignores values while not zoomable, whereas SetZoomFactor throws in
        /// that case.
        /// </summary>
        public double ZoomFactor
        {
            get => _zoomFactorValue;
            set
            {
                if (!_isZoomable)
                {
                    return;
                }
                InternalSetZoomFactor(value);
            }
        }

        /// <summary>
        /// Built with delegates to InternalGetPanFactor, InternalSetPanFactor and IsPanReadOnly, so
        /// its value and read-only state follow this class's fields.
        /// </summary>
        private readonly BoundedValue<double> _panFactor;
        public IBoundedValue<double> PanFactor => _panFactor;

        #endregion IZoomPan

        public ZoomPan(double zoomFactor = 1d,
                       double panFactor = 0.5,
                       bool isZoomable = false)
        {
            _isZoomable = isZoomable;
            // Out-of-range start values are clipped without raising events: 0.5 becomes 1 and
            // 20000 becomes 10000.
            double adjustZoomFactor = AdjustZoomFactor(zoomFactor);
            _zoomFactorValue = adjustZoomFactor;
            // The initial pan is written straight into _panFactorValue before the bounded value
            // exists.
            InitializePanFactor(panFactor, out _panFactor);
        }

        #region IZoomPan

        /// <inheritdoc />
        public void SetZoomFactor(double factor)
        {
            EnsureCanZoomOrPan();
            InternalSetZoomFactor(factor);
        }

        /// <inheritdoc />
        public void SetPanFactor(double factor)
        {
            EnsureCanZoomOrPan();
            _panFactor.SetValue(factor);
        }

        /// <inheritdoc />
        public void SetZoomAndPanFactors(double zoomFactor, double panFactor)
        {
            EnsureCanZoomOrPan();
            SetZoomAndPanFactorsNoCheck(zoomFactor, panFactor);
        }

        /// <inheritdoc />
        public void Reset()
        {
            if (!_isZoomable)
            {
                return;
            }
            // Requests the defaults, zoom 1 and pan 0.5, through the same path that
            // SetZoomAndPanFactors uses.
            SetZoomAndPanFactorsNoCheck(1d, 0.5);
        }

        #endregion IZoomPan

        #region IEquatable<IZoomPan>

        public bool Equals(IReadOnlyZoomPan other)
        {
            if (other == null)
            {
                return false;
            }

            // Zoom and pan are compared with a tolerance rather than exactly.
            return (_isZoomable == other.IsZoomable)
                   && _zoomFactorValue.AreApproximatelyEqual(other.ZoomFactor)
                   && _panFactor.Value.AreApproximatelyEqual(other.PanFactor.Value);
        }

        public void CopyFrom(IReadOnlyZoomPan other)
        {
            other.ThrowIfNull(nameof(other));
            // This instance must already be zoomable. The zoomable flag is copied before the
            // factors, and the factors are then written without a further check even when the
            // copied flag is false.
            EnsureCanZoomOrPan();
            SetZoomable(other.IsZoomable);
            SetZoomAndPanFactorsNoCheck(other.ZoomFactor, other.PanFactor.Value);
        }

        public bool IsZoomed()
        {
            // Any zoom away from 1 counts as zoomed, and because zoom is clipped at 1 this means a
            // zoom above 1.
            return _zoomFactorValue.AreApproximatelyEqual(1d) == false;
        }

        public override int GetHashCode()
        {
            // A constant hash keeps hashing consistent with the tolerant Equals, under which two
            // slightly different values can still compare equal.
            return 0;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IReadOnlyZoomPan);
        }

        #endregion IEquatable<IZoomPan>

        public void SetZoomable(bool status)
        {
            if (_isZoomable == status)
            {
                return;
            }
            _isZoomable = status;
            // Raised only when the flag actually flips.
            IsZoomableChanged?.Invoke();
        }

        private static double AdjustZoomFactor(double value)
        {
            return value.Clip(1d, 10000d);
        }

        private void InternalSetZoomFactor(double value)
        {
            double adjustZoomFactor = AdjustZoomFactor(value);

            // Example: with zoom already at 1, a request of 0.3 is clipped to 1, so nothing
            // changes and no event is raised.
            if (adjustZoomFactor.AreApproximatelyEqual(_zoomFactorValue))
            {
                return;
            }

            _zoomFactorValue = adjustZoomFactor;
            ZoomFactorChanged?.Invoke();
        }

        private void InitializePanFactor(double panFactor, out BoundedValue<double> boundedValue)
        {
            _panFactorValue = panFactor;
            boundedValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                                           .SetFullBoundary(0, 1)
                                           .SetValue(InternalGetPanFactor, InternalSetPanFactor)
                                           .SetReadOnly(IsPanReadOnly)
                                           .BuildResult(nameof(PanFactor));
        }

        #region pan value

        private double _panFactorValue;
        private const double DefaultBoundingBoxSize = 1;

        private double InternalGetPanFactor()
        {
            return _panFactorValue;
        }

        private void InternalSetPanFactor(double value)
        {
            _panFactorValue = value;
        }

        private bool IsPanReadOnly()
        {
            // Example: zoomable with zoom 1 gives read-only, while zoomable with zoom 2 gives
            // writable.
            return !_isZoomable || System.Math.Abs(_zoomFactorValue - DefaultBoundingBoxSize) < 1e-06;
        }

        #endregion pan value

        #region zoom values

        private void SetZoomAndPanFactorsNoCheck(double zoomFactor, double panFactor)
        {
            // Zoom is written first so that the pan's read-only test, which reads
            // _zoomFactorValue, already sees the new zoom when the pan is written.
            InternalSetZoomFactor(zoomFactor);
            _panFactor.SetValue(panFactor);
        }

        private void EnsureCanZoomOrPan()
        {
            if (!_isZoomable)
            {
                throw new System.InvalidOperationException($"Cannot change {nameof(ZoomFactor)} and/or {nameof(PanFactor)} " +
                                                           $"when {nameof(IsZoomable)} is false");
            }
        }

        #endregion zoom values
    }
}
