/*
 * Computes where the first element of a linear-array probe sits and exposes it as a two-point
 * polyline in normalized axis ratios, labelled "1st". The constructor subscribes to changes in the
 * pulser's transducer and wedge and in the assembly's mechanical settings, then runs Update.
 * Update clears the points and returns early unless the indicator is visible, the perspective
 * matches the skew, and the probe qualifies. Otherwise it converts the wedge offsets, the
 * mechanical offsets and the global patch reference into one position, then divides by the current
 * axis start and range. Axis, perspective and visibility setters, and probe events, all recompute
 * and raise Changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Tool;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Probe;
using Minoza.Model.Inspection;

namespace Minoza.Model.Layout.Overlays.PolylineCursor
{
    /// <summary>
    /// 2D polyline cursor displayed as two line segments.
    /// </summary>
    public sealed class FirstElementIndicator : PolylineCursorBase, IPolylineCursor, IDisposable
    {
        /// <summary>
        /// Holds exactly one entry, _points, added in the constructor; Update refills _points in
        /// place, so the list handed out by Segments stays the same object.
        /// </summary>
        private readonly List<IReadOnlyList<TwoDimensionalPoint>> _segments = new List<IReadOnlyList<TwoDimensionalPoint>>();
        /// <summary>
        /// Holds either zero points (hidden) or two identical points (shown).
        /// </summary>
        private readonly List<TwoDimensionalPoint> _points = new List<TwoDimensionalPoint>(2);

        /// <summary>
        /// Assigned only when Update gets through all of its checks, so after an early return it
        /// keeps its last value.
        /// </summary>
        private LabelStackAnchor _labelStackAnchor;
        private readonly IProbe _probe;
        private readonly IProbeAssembly _probeAssembly;

        private readonly IGlobalPatch _globalPatch;
        private readonly UnitSystem _unitSystem;
        /// <summary>
        /// Axis starts and ranges map a position to a ratio as (position - start) / range; a
        /// negative range flips the direction.
        /// </summary>
        private double _scanAxisStart;
        private double _scanAxisRange;
        private double _indexAxisStart;
        private double _indexAxisRange;
        private double _depthAxisStart;
        private double _depthAxisRange;
        private Perspective _perspective;
        /// <summary>
        /// Starts false, so the indicator has no points until SetVisibility(true) is called.
        /// </summary>
        private bool _visible;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FirstElementIndicator(IProbeAssembly probeAssembly, double scanAxisStart, double scanAxisRange, double indexAxisStart, double indexAxisRange, double depthAxisStart, double depthAxisRange, Perspective perspective, IGlobalPatch globalPatch, UnitSystem unitSystem)
        {
            // Registers _points as the single segment so later refills show through Segments.
            _segments.Add(_points);

            // The pulser may be null; the event subscriptions and MustShowIndicator both check for
            // this.
            _probe = probeAssembly.Pulser;
            _probeAssembly = probeAssembly;
            _scanAxisStart = scanAxisStart;
            _scanAxisRange = scanAxisRange;
            _indexAxisStart = indexAxisStart;
            _indexAxisRange = indexAxisRange;
            _depthAxisStart = depthAxisStart;
            _depthAxisRange = depthAxisRange;
            _perspective = perspective;
            _globalPatch = globalPatch;
            _unitSystem = unitSystem;

            // Subscribes before the first Update so that later probe changes also trigger a
            // recompute.
            SubscribeToEvents();
            // Because _visible is still false, this first Update leaves the points empty, and the
            // constructor raises no Changed.
            Update();
        }

        /// <summary>
        /// Releases the event subscriptions.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        /// <inheritdoc />
        public event Action Changed;
        /// <inheritdoc />
        public Color Color => UltrasoundColors.Black;
        /// <inheritdoc />
        public Color ContrastColor => UltrasoundColors.Black;
        /// <inheritdoc />
        public int DashSize => 0;
        /// <inheritdoc />
        public LineStyle DashStyle => LineStyle.Solid;
        /// <inheritdoc />
        public int Thickness => 0;
        /// <inheritdoc />
        public bool IsBlinking => false;
        /// <inheritdoc />
        public string Label => "1st";
        /// <inheritdoc />
        public override LabelStackAnchor LabelStackAnchor => _labelStackAnchor;
        /// <inheritdoc />
        public int FontSize => 12;
        /// <inheritdoc />
        public IReadOnlyList<IReadOnlyList<TwoDimensionalPoint>> Segments => _segments;

        /// <summary>
        /// Update the axis.
        /// </summary>
        /// <param name="scanAxisStart">Start value.</param>
        /// <param name="scanAxisRange">Range, may be negative.</param>
        /// <param name="indexAxisStart">Start value.</param>
        /// <param name="indexAxisRange">Range, may be negative.</param>
        /// <param name="depthAxisStart">Start value.</param>
        /// <param name="depthAxisRange">Range, may be negative.</param>
        public void UpdateAxis(double scanAxisStart, double scanAxisRange, double indexAxisStart, double indexAxisRange, double depthAxisStart, double depthAxisRange)
        {
            // Unlike the other setters, there is no equality check, so every call recomputes and
            // raises Changed.
            _scanAxisStart = scanAxisStart;
            _scanAxisRange = scanAxisRange;
            _indexAxisStart = indexAxisStart;
            _indexAxisRange = indexAxisRange;
            _depthAxisStart = depthAxisStart;
            _depthAxisRange = depthAxisRange;
            Update();
            Changed?.Invoke();
        }

        /// <summary>
        /// Update perspective.
        /// </summary>
        /// <param name="perspective">The new perspective.</param>
        public void SetPerspective(Perspective perspective)
        {
            // An unchanged perspective returns early, so listeners get no redundant Changed.
            if (_perspective == perspective)
            {
                return;
            }

            _perspective = perspective;
            Update();
            Changed?.Invoke();
        }

        /// <summary>
        /// Update visibility.
        /// </summary>
        /// <param name="visible">Whether the indicator should be visible.</param>
        public void SetVisibility(bool visible)
        {
            if (_visible == visible)
            {
                return;
            }

            _visible = visible;
            Update();
            Changed?.Invoke();
        }

        private void SubscribeToEvents()
        {
            if (_probe != null)
            {
                // With a null pulser only the mechanical-settings events are wired; _probeAssembly
                // has already been dereferenced in the constructor.
                _probe.ConfiguredTransducer.PropertyChanged += OnProbeChanged;
                _probe.ConfiguredWedge.PropertyChanged += OnProbeChanged;
            }

            // All sources share OnProbeChanged, so a ScanOffsetChanged raise leads to an update
            // only when its arguments name the "Value" property.
            _probeAssembly.MechanicalSettings.ScanOffsetChanged += OnProbeChanged;
            _probeAssembly.MechanicalSettings.IndexOffset.PropertyChanged += OnProbeChanged;
            _probeAssembly.MechanicalSettings.SkewAngle.PropertyChanged += OnProbeChanged;
        }

        /// <summary>
        /// Mirrors SubscribeToEvents, including the null-pulser check, so every handler that was
        /// added gets removed.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            if (_probe != null)
            {
                _probe.ConfiguredTransducer.PropertyChanged -= OnProbeChanged;
                _probe.ConfiguredWedge.PropertyChanged -= OnProbeChanged;
            }

            _probeAssembly.MechanicalSettings.ScanOffsetChanged -= OnProbeChanged;
            _probeAssembly.MechanicalSettings.IndexOffset.PropertyChanged -= OnProbeChanged;
            _probeAssembly.MechanicalSettings.SkewAngle.PropertyChanged -= OnProbeChanged;
        }

        private void OnProbeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the "Value" property trigger a recompute; other property
            // notifications are ignored.
            if (e.PropertyName != "Value")
            {
                return;
            }

            Update();
            Changed?.Invoke();
        }

        private void Update()
        {
            // Clearing first means every early return below leaves the indicator with no points.
            _points.Clear();
            IMechanicalSettings mechanicalSettings = _probeAssembly.MechanicalSettings;
            double probeSkew = mechanicalSettings.SkewAngle.Value;
            if (!_visible)
            {
                return;
            }
            // With a skew of 0 or 180 the element row is drawn only in the End perspective; with
            // any other skew, only in Side.
            if (AreElementsViewedFromBackOrFront(_perspective, probeSkew))
            {
                return;
            }
            // From here on, MustShowIndicator guarantees a non-null pulser and wedge, at least one
            // multi-element wedge, and a transducer that is not the default series.
            if (!MustShowIndicator(_probe))
            {
                return;
            }

            double meterToDisplayUnitFactor = UnitSystemUtils.GetMeterToDisplayUnitFactor(_unitSystem); // meters to display unit

            IMultiElementWedge multiElementWedge = _probe.ConfiguredWedge.Value.MultiElementWedge;
            IMultiElementDualWedge multiElementDualWedge = _probe.ConfiguredWedge.Value.MultiElementDualWedge;
            // When the single-array wedge is null, the dual wedge is used; MustShowIndicator
            // ensures one of them exists.
            double primaryOffsetInMeter = multiElementWedge != null ? multiElementWedge.GetPrimaryOffsetInMeter() : multiElementDualWedge.GetPrimaryOffsetInMeter();
            // The tertiary offset is negated before it is mapped onto the depth axis.
            double tertiaryOffsetInMeter = (multiElementWedge != null ? multiElementWedge.GetTertiaryOffsetInMeter() : multiElementDualWedge.GetTertiaryOffsetInMeter()) * -1;

            double primaryOffset = primaryOffsetInMeter * meterToDisplayUnitFactor;
            double tertiaryOffset = tertiaryOffsetInMeter * meterToDisplayUnitFactor;

            double elementPosition = CalculateElementPosition(probeSkew, primaryOffset, mechanicalSettings);
            double ratioX = CalculateRatioX(probeSkew, elementPosition);
            // The depth ratio is inverted (1 - ratio); for example, a tertiary offset of 10 with a
            // depth start of 0 and a range of 50 gives 1 - 0.2 = 0.8.
            double ratioY = 1 - (tertiaryOffset - _depthAxisStart) / _depthAxisRange;
            double ratioXOffset = CalculateElementWidthRatio(probeSkew);
            // Shifts the element position by half an element length, in the direction set by
            // inversion.
            ratioX += ratioXOffset;

            // Two identical points form a zero-length segment, which marks a single location.
            _points.Add(new TwoDimensionalPoint(ratioX, ratioY));
            _points.Add(new TwoDimensionalPoint(ratioX, ratioY));
            // An inverted probe puts the label stack on the top right instead of the top left.
            _labelStackAnchor = SkewUtils.IsProbeInverted(probeSkew) ? LabelStackAnchor.TopRight : LabelStackAnchor.TopLeft;
        }

        private static bool AreElementsViewedFromBackOrFront(Perspective perspective, double probeSkew)
        {
            return SkewUtils.IsSkew0Or180(probeSkew)
                ? perspective != Perspective.End
                : perspective != Perspective.Side;
        }

        /// <summary>
        /// Shows the indicator only for single or dual linear arrays whose wedge and transducer are
        /// both non-default, whose wedge has a multi-element description, and whose wedge angle is
        /// approximately 0.
        /// </summary>
        private static bool MustShowIndicator(IProbe probe)
        {
            if (probe == null)
            {
                return false;
            }

            if (probe.ProbeConfiguration != ProbeConfigurationType.SingleLinearArray && probe.ProbeConfiguration != ProbeConfigurationType.DualLinearArray)
            {
                return false;
            }

            var wedge = probe.ConfiguredWedge.Value;
            if (wedge == null)
            {
                return false;
            }

            if (wedge.IsDefaultSerie())
            {
                return false;
            }

            var multiElementWedge = wedge.MultiElementWedge;
            var multiElementDualWedge = wedge.MultiElementDualWedge;

            if (multiElementWedge == null && multiElementDualWedge == null)
            {
                return false;
            }

            if (probe.ConfiguredTransducer.Value.IsDefaultSerie())
            {
                return false;
            }
            // Although the variable is named skewAngle, it holds the wedge's own Angle value.
            var skewAngle = multiElementWedge != null ? multiElementWedge.Angle.Value : multiElementDualWedge.Angle.Value;

            return Comparison.AreApproximatelyEqual(0, skewAngle);

        }

        /// <summary>
        /// Returns primaryOffset times ±1 plus the mechanical offset; for example, a primary offset
        /// of 5 and an offset of 20 give 25, or 15 when the probe is inverted.
        /// </summary>
        private double CalculateElementPosition(double probeSkew, double primaryOffset, IMechanicalSettings mechanicalSettings)
        {
            int inversionAdjustment = CalculateInversionAdjustment(probeSkew);
            double offset = GetOffset(probeSkew, mechanicalSettings);

            double offsetRelativetoOrigin = primaryOffset * inversionAdjustment + offset;
            return offsetRelativetoOrigin;
        }

        /// <summary>
        /// With a skew of 0 or 180, uses the scan offset plus the patch primary reference;
        /// otherwise, the index offset plus the secondary reference. The patch references are
        /// converted from millimetres to display units.
        /// </summary>
        private double GetOffset(double probeSkew, IMechanicalSettings mechanicalSettings)
        {
            bool isSkew0Or180 = SkewUtils.IsSkew0Or180(probeSkew);
            double millimeterToDisplayUnitFactor = UnitSystemUtils.GetMillimeterToDisplayUnitFactor(_unitSystem); // millimeters to display unit

            if (isSkew0Or180)
            {
                double primaryTranslation = _globalPatch.PrimaryAxisReference * millimeterToDisplayUnitFactor;
                return mechanicalSettings.ScanOffset.Value + primaryTranslation;
            }

            double secondaryTranslation = _globalPatch.SecondaryAxisReference * millimeterToDisplayUnitFactor;
            return mechanicalSettings.IndexOffset.Value + secondaryTranslation;
        }

        /// <summary>
        /// Returns -1 for an inverted probe and 1 otherwise, flipping the sign of the offsets along
        /// the axis.
        /// </summary>
        private static int CalculateInversionAdjustment(double probeSkew)
        {
            bool isProbeInverted = SkewUtils.IsProbeInverted(probeSkew);
            return isProbeInverted ? -1 : 1;
        }

        /// <summary>
        /// Maps the position onto the scan axis when the skew is 0 or 180, otherwise onto the index
        /// axis; for example, a position of 25 with a start of 0 and a range of 100 gives 0.25.
        /// </summary>
        private double CalculateRatioX(double probeSkew, double elementPosition)
        {
            return SkewUtils.IsSkew0Or180(probeSkew) ? (elementPosition - _scanAxisStart) / _scanAxisRange : (elementPosition - _indexAxisStart) / _indexAxisRange;
        }


        /// <summary>
        /// For example, with an element length of 0.6, an axis range of 100 and no inversion, the
        /// result is -1 * 0.6 / 100 / 2 = -0.003.
        /// </summary>
        private double CalculateElementWidthRatio(double probeSkew)
        {
            int inversionAdjustment = CalculateInversionAdjustment(probeSkew);
            double primaryElementLength = _probe.ConfiguredTransducer.Value.MultiElementTransducer.PrimaryAxis.ElementLength.Value;
            double axisRange = SkewUtils.IsSkew0Or180(probeSkew) ? _scanAxisRange : _indexAxisRange;
            // Normalize divide by axis len and divide by 2 because the width is below and not in the middle. 
            return -inversionAdjustment * primaryElementLength / axisRange / 2;
        }
    }
}
