/*
 * Shows the patch's origin reference values as a label "(primary, secondary)" anchored at a 3D
 * point near the specimen origin. BindToConfiguration stores the perspective, patch, units,
 * specimen and annotation flag, moves the AxisReferenceChanged subscription to the new patch, and
 * runs Update. Update clears the state and fills it only for the Top perspective, with both a
 * specimen and a patch present and annotations switched on. In that case it sets the anchor point
 * and adds two (0, 0) points. The label text is built from the patch each time it is read, so an
 * axis-reference change only raises Changed.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.DataArea;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Utils;
using System.Windows.Media.Media3D;
using Minoza.BusinessCore.Specimen;
using Vector3D = System.Windows.Media.Media3D.Vector3D;

namespace Minoza.Model.Layout.Overlays.PolylineCursor
{
    /// <summary>
    /// 2D polyline cursor displayed as two line segments.
    /// </summary>
    internal sealed class OriginValuesIndicator : PolylineCursorBase, IPolylineCursor, IDisposable
    {
        /// <summary>
        /// A fixed offset in millimetres that moves the anchor away from the origin; it is
        /// multiplied by 0.0393701 (inches per millimetre) when the units are not metric.
        /// </summary>
        private const double LabelOffset = 4; // mm

        private readonly List<IReadOnlyList<TwoDimensionalPoint>> _segments = new List<IReadOnlyList<TwoDimensionalPoint>>();
        /// <summary>
        /// Holds either no points (hidden) or two (0, 0) points (shown); the drawn position comes
        /// from the 3D anchor point instead.
        /// </summary>
        private readonly List<TwoDimensionalPoint> _points = new List<TwoDimensionalPoint>(2);

        private Perspective _perspective;
        private IPatch _patch;
        /// <summary>
        /// Null whenever Update decides the indicator is hidden.
        /// </summary>
        private Vector3D? _projectedThreeDimensionalAnchorPoint;
        private UnitSystem _unitSystem;
        private ISpecimen _specimen;
        private bool _showAnnotations;

        /// <summary>
        /// Construtor.
        /// </summary>
        public OriginValuesIndicator()
        {
            // Registers _points as the only segment; Update refills it in place.
            _segments.Add(_points);
        }

        /// <summary>
        /// Releases the binding to the configuration.
        /// </summary>
        public void Dispose()
        {
            // Unbinding clears the patch and runs Update, so the indicator ends up empty; Changed
            // is not raised.
            UnbindFromConfiguration();
        }

        /// <inheritdoc />
        public event Action Changed;

        /// <inheritdoc />
        public Color Color => new Color(0xFF, 0xFF, 0x00, 0x00);

        /// <inheritdoc />
        public Color ContrastColor => new Color(0xFF, 0xFF, 0x00, 0x00);

        /// <inheritdoc />
        public int DashSize => 0;

        /// <inheritdoc />
        public LineStyle DashStyle => LineStyle.Solid;

        /// <inheritdoc />
        public int Thickness => 0;

        /// <inheritdoc />
        public bool IsBlinking => false;

        /// <inheritdoc />
        public string Label
        {
            get
            {
                // Metric values are shown in millimetres with no decimals, others in inches with
                // one decimal. For example, a primary reference of 25.4 and a secondary of 12.7
                // give "(25, 13)" in metric and "(1.0, 0.5)" otherwise.
                bool isMillimeters = _unitSystem == UnitSystem.Metric;
                double factor = isMillimeters ? 1 : 0.0393701;
                double y = _patch.PrimaryAxisReference * factor;
                double x = _patch.SecondaryAxisReference * factor;
                string xLabel = isMillimeters ? x.ToString("F0", System.Globalization.CultureInfo.InvariantCulture) : x.ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
                string yLabel = isMillimeters ? y.ToString("F0", System.Globalization.CultureInfo.InvariantCulture) : y.ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
                // The primary reference comes first, followed by the secondary.
                return $"({yLabel}, {xLabel})";
            }
        }

        /// <inheritdoc />
        public override LabelStackAnchor LabelStackAnchor => LabelStackAnchor.TopLeft;

        /// <inheritdoc />
        public int FontSize => 12;

        /// <inheritdoc />
        public IReadOnlyList<IReadOnlyList<TwoDimensionalPoint>> Segments => _segments;

        /// <inheritdoc />
        public override Vector3D? ProjectedThreeDimensionalAnchorPoint => _projectedThreeDimensionalAnchorPoint;

        /// <summary>
        /// Bind to the patch axises.
        /// </summary>
        /// <param name="perspective"></param>
        /// <param name="patch"></param>
        /// <param name="unitSystem"></param>
        /// <param name="specimen"></param>
        /// <param name="showAnnotations"></param>
        public void BindToConfiguration(Perspective perspective, IPatch patch, UnitSystem unitSystem, ISpecimen specimen, bool showAnnotations)
        {
            // Unsubscribes from the previous patch before it is replaced; otherwise the old patch
            // would keep calling the handler.
            UnsubscribeFromEvents();

            _perspective = perspective;
            _patch = patch;
            _unitSystem = unitSystem;
            _specimen = specimen;
            _showAnnotations = showAnnotations;

            // Subscribes to the new patch and recomputes, but does not raise Changed.
            SubscribeToEvents();
            Update();
        }

        /// <summary>
        /// Unbind to the patch axises.
        /// </summary>
        public void UnbindFromConfiguration()
        {
            // Unsubscribing must happen before _patch is cleared, because the removal goes through
            // that reference.
            UnsubscribeFromEvents();
            _patch = null;
            Update();
        }

        /// <summary>
        /// Update perspective.
        /// </summary>
        /// <param name="perspective">The new perspective.</param>
        public void SetPerspective(Perspective perspective)
        {
            if (_perspective == perspective)
            {
                return;
            }

            _perspective = perspective;
            Update();
            Changed?.Invoke();
        }

        /// <summary>
        /// Update the specimen.
        /// </summary>
        /// <param name="specimen">The specimen.</param>
        public void SetSpecimen(ISpecimen specimen)
        {
            // Interface references are compared by identity, so only a different specimen object
            // triggers a recompute.
            if (_specimen == specimen)
            {
                return;
            }

            _specimen = specimen;
            Update();
            Changed?.Invoke();
        }

        /// <summary>
        /// Update the visibility of the annotations.
        /// </summary>
        /// <param name="showAnnotations">Whether the annotations should be shown.</param>
        public void SetAnnotationsVisibility(bool showAnnotations)
        {
            if (_showAnnotations == showAnnotations)
            {
                return;
            }

            _showAnnotations = showAnnotations;
            Update();
            Changed?.Invoke();
        }

        private void Update()
        {
            _points.Clear();
            _projectedThreeDimensionalAnchorPoint = null;

            // Each check below leaves the state cleared: no specimen, no patch, a perspective
            // other than Top, or annotations switched off.
            if (_specimen == null)
            {
                return;
            }

            if (_patch == null)
            {
                return;
            }

            if (_perspective != Perspective.Top)
            {
                return;
            }

            if (!_showAnnotations)
            {
                return;
            }

            // The position comes from the 3D anchor point, so the two points are placeholders at
            // (0, 0).
            _projectedThreeDimensionalAnchorPoint = GetOriginPosition();
            _points.Add(new TwoDimensionalPoint(0, 0));
            _points.Add(new TwoDimensionalPoint(0, 0));
        }

        private void SubscribeToEvents()
        {
            if (_patch is null)
            {
                return;
            }

            // Only Changed is raised on an axis-reference change: the anchor does not depend on
            // the patch, and Label reads the patch each time.
            _patch.AxisReferenceChanged += OnOriginToAssetChanged;
        }

        private void UnsubscribeFromEvents()
        {
            if (_patch is null)
            {
                return;
            }

            _patch.AxisReferenceChanged -= OnOriginToAssetChanged;
        }

        private void OnOriginToAssetChanged()
        {
            Changed?.Invoke();
        }

        /// <summary>
        /// Puts the anchor 4 mm beyond the origin offsets, with Index feeding the Scan component
        /// and Scan feeding the Index component. For example, Index 10, Depth 2 and Scan 30 give
        /// (-14, 6, -34) in metric. With all offsets at 0, the result is (-4, 4, -4), which is what
        /// the general formula also gives.
        /// </summary>
        private Vector3D GetOriginPosition()
        {
            VolumePosition originOffsets = _specimen.GetOriginOffsets3d();
            double factor = _unitSystem == UnitSystem.Metric ? 1 : 0.0393701;

            if (Comparison.AreApproximatelyEqual(originOffsets.Index, 0) &&
                Comparison.AreApproximatelyEqual(originOffsets.Depth, 0) &&
                Comparison.AreApproximatelyEqual(originOffsets.Scan, 0))
            {
                return new Vector3D(-LabelOffset * factor, // Scan
                    LabelOffset * factor, // Depth
                    -LabelOffset * factor); // Index
            }
            else
            {
                double scanValue = (-originOffsets.Index - LabelOffset) * factor;
                double depthValue = (originOffsets.Depth + LabelOffset) * factor;
                double indexValue = (-originOffsets.Scan - LabelOffset) * factor;
                return new Vector3D(scanValue, depthValue, indexValue);
            }
        }
    }
}
