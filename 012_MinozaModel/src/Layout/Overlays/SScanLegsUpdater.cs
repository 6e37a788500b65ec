/*
 * Builds and refreshes a set of depth-marker cursors ("legs") over a two-axis view, and removes
 * them again on unbind. BindToConfiguration stores the axes, specimen, probe and option
 * properties, picks the thickness property for the part type, fills the list once and then
 * subscribes to changes. Most changes go through UpdateIfChanged, which compares current values
 * against a LastUpdateValues snapshot; index offset and skew angle changes call Update directly.
 * Update takes a new snapshot, builds fresh cursors, disposes the old ones and swaps the new set
 * into the shared observable list. Legs are either straight horizontal lines at multiples of the
 * thickness or polylines built from each context's beam segment using pipe geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Overlays.Cursors;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Comparison = BaseUtil.Net.Math.Comparison;

namespace Minoza.Model.Layout.Overlays
{
    internal class SScanLegsUpdater
    {
        #region Constants

        /// <summary>
        /// Caps the loops in both leg builders: in LinearThicknessLegs it counts legs created, in
        /// PipeAxialLegs it counts depth passes.
        /// </summary>
        internal const int MaximumLegsCount = 16;

        #endregion

        #region Fields

        /// <summary>
        /// Every subscription made by Subscribe; UnbindFromConfiguration disposes them all. The
        /// thickness observer also sits here and is replaced in place when the thickness property
        /// changes.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();
        private IObservableList<TwoDimensionalCursor> _legs;
        private IAxis _yAxis;
        private IValueProperty<PartType> _partType;
        private IValueProperty<double> _partThickness;
        private ISpecimen _specimen;
        private IValueProperty<bool> _showLegs;
        /// <summary>
        /// Snapshot of the inputs used by the last Update; it stays null until the first Update, so
        /// the first NeedToUpdate check returns true.
        /// </summary>
        private LastUpdateValues _lastUpdateValues;
        private IAxis _xAxis;
        private IValueProperty<IContextCollection> _contexts;
        private IBeamFormationPositioningProvider _angleCorrectedBeamFormationPositioningProvider;
        private IProbe _pulser;
        private IValueProperty<bool> _showMultipleLegs;
        private PropertyChangeActionTrigger _partThicknessObserver;

        #endregion

        #region Public Methods

        /// <summary>
        /// Fields are assigned before Update because Update and the leg builders read all of them.
        /// For a Bar part the method returns after storing references, so no legs are built and
        /// nothing is observed. Any unknown part type throws after the fields are already set.
        /// </summary>
        public void BindToConfiguration(LocalObservableList<TwoDimensionalCursor> legs, IAxis xAxis, IAxis yAxis, ISpecimen specimen, IValueProperty<bool> showLegs, IValueProperty<bool> showMultipleLegs, IValueProperty<IContextCollection> contexts,
            IBeamFormationPositioningProvider angleCorrectedBeamFormationPositioningProvider, IProbe pulser)
        {
            _legs = legs;
            _xAxis = xAxis;
            _yAxis = yAxis;
            _specimen = specimen;
            _partType = specimen.PartType;
            _showLegs = showLegs;
            _showMultipleLegs = showMultipleLegs;
            _contexts = contexts;
            _angleCorrectedBeamFormationPositioningProvider = angleCorrectedBeamFormationPositioningProvider;
            _pulser = pulser;

            switch (_partType.Value)
            {
                case PartType.Plate:
                    _partThickness = specimen.Plate.Thickness;
                    break;
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    _partThickness = specimen.Pipe.Thickness;
                    break;
                case PartType.Bar:
                    return;
                default:
                    throw new NotSupportedException("PartType not supported");
            }

            Update();
            Subscribe();
        }

        public void UnbindFromConfiguration()
        {
            // Observers are disposed before the references they watch are dropped, so no callback
            // runs against nulled fields afterwards.
            _observers.ForEach(o => o.Dispose());
            _observers.Clear();

            // ClearLegs disposes each cursor before emptying the list.
            if (_legs != null)
            {
                ClearLegs();
            }

            _legs = null;
            _yAxis = null;
            _xAxis = null;
            _partType = null;
            _partThickness = null;
            _partThicknessObserver = null;
            _specimen = null;
            _showLegs = null;
            _showMultipleLegs = null;
            _contexts = null;
            _angleCorrectedBeamFormationPositioningProvider = null;
            _pulser = null;
        }

        #endregion

        #region Non-Public Methods

        private void Subscribe()
        {
            // Axis range, part type, thickness, scan orientation and the show flags rebuild only
            // when the snapshot differs. Index offset and skew angle always rebuild. Pipe scan
            // orientation is watched even for plates; the snapshot maps it to Axial there, so
            // those changes cause no rebuild.
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_yAxis.Start, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_yAxis.End, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_specimen.PartType, _ => OnPartTypeChanged()));
            _partThicknessObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_partThickness, _ => UpdateIfChanged());
            _observers.Add(_partThicknessObserver);
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_specimen.Pipe.ScanOrientation, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_showLegs, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_showMultipleLegs, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_pulser.MechanicalSettings.IndexOffset, _ => Update()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_pulser.MechanicalSettings.SkewAngle, _ => Update()));
        }

        /// <summary>
        /// Re-selects the thickness property for the new part type; for Bar or any other type the
        /// current one is kept. When the property object differs, its observer is swapped so
        /// thickness changes keep being tracked. Part type is part of the snapshot, so the final
        /// UpdateIfChanged rebuilds on a real type change.
        /// </summary>
        private void OnPartTypeChanged()
        {
            IValueProperty<double> thickness = _partThickness;
            if (_partType.Value == PartType.Plate)
            {
                thickness = _specimen.Plate.Thickness;
            }
            else if (_partType.Value == PartType.Pipe || _partType.Value == PartType.CurvedPlate)
            {
                thickness = _specimen.Pipe.Thickness;
            }

            if (thickness != _partThickness)
            {
                // The index is taken before disposal so the new observer replaces the old one at
                // the same slot, keeping the list the single owner for UnbindFromConfiguration.
                var index = _observers.IndexOf(_partThicknessObserver);
                _partThicknessObserver.Dispose();
                _partThickness = thickness;
                _partThicknessObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_partThickness, _ => UpdateIfChanged());
                _observers[index] = _partThicknessObserver;
            }

            UpdateIfChanged();
        }

        private void SetLastUpdatedValues()
        {
            if (_lastUpdateValues == null)
            {
                _lastUpdateValues = new LastUpdateValues();
            }
            // For types other than Pipe and CurvedPlate the orientation is recorded as Axial, so
            // the pipe setting cannot cause a rebuild for them. NeedToUpdate uses the same rule,
            // so both sides compare alike.
            var pipeScanOrientation = (_specimen.PartType.Value == PartType.Pipe || _specimen.PartType.Value == PartType.CurvedPlate) ? _specimen.Pipe.ScanOrientation.Value : ScanOrientation.Axial;
            _lastUpdateValues.SetValues(_partType.Value, pipeScanOrientation, _partThickness.Value, _yAxis.Start.Value, _yAxis.End.Value, _showLegs.Value, _showMultipleLegs.Value, _pulser.MechanicalSettings.IndexOffset.Value, _pulser.MechanicalSettings.SkewAngle.Value);
        }

        private bool NeedToUpdate()
        {
            var pipeScanOrientation = (_specimen.PartType.Value == PartType.Pipe || _specimen.PartType.Value == PartType.CurvedPlate) ? _specimen.Pipe.ScanOrientation.Value : ScanOrientation.Axial;
            return _lastUpdateValues == null || _lastUpdateValues.NeedToUpdate(_partType.Value, pipeScanOrientation, _partThickness.Value, _yAxis.Start.Value, _yAxis.End.Value, _showLegs.Value, _showMultipleLegs.Value, _pulser.MechanicalSettings.IndexOffset.Value, _pulser.MechanicalSettings.SkewAngle.Value);
        }

        private void UpdateIfChanged()
        {
            if (!NeedToUpdate())
            {
                return;
            }

            Update();
        }

        private void Update()
        {
            // The snapshot is taken first, and the new legs are built before the old ones are
            // disposed and cleared.
            SetLastUpdatedValues();

            var newLegs = GetNewLegs();

            ClearLegs();

            // Swap runs only when there is something to replace or to add; an empty list with no
            // new legs is left alone.
            if (_legs != null && (_legs.Count > 0 || newLegs.Count > 0))
            {
                _legs.Swap(newLegs);
            }
        }

        private List<TwoDimensionalCursor> GetNewLegs()
        {
            var legs = new List<TwoDimensionalCursor>();

            // Hidden legs produce an empty list, and Update then leaves the shared list cleared.
            if (!_showLegs.Value)
            {
                return legs;
            }

            // Bar with axial orientation gets no legs; Pipe and CurvedPlate in axial orientation
            // get curved legs; every other supported case gets straight thickness lines.
            switch (_partType.Value)
            {
                case PartType.Bar:
                    if (_specimen.Bar.ScanOrientation.Value != ScanOrientation.Axial)
                    {
                        legs = LinearThicknessLegs();
                    }
                    break;
                case PartType.CurvedPlate:
                case PartType.Pipe:
                    legs = (_specimen.Pipe.ScanOrientation.Value == ScanOrientation.Axial) ? PipeAxialLegs() : LinearThicknessLegs();
                    break;
                case PartType.Plate:
                    legs = LinearThicknessLegs();
                    break;
                default:
                    throw new NotSupportedException("PartType not supported");
            }

            return legs;
        }

        /// <summary>
        /// For each pass i (only one pass unless multiple legs are shown), every context gets a
        /// depth of (i + 1) times its first-ray depth. If that depth falls within the Y range of
        /// the context's first position segment, the segment is intersected with a line of constant
        /// Y at that depth. The hit point is added to the group keyed i + newLegNumber, and each
        /// group becomes one polyline cursor.
        /// </summary>
        private List<TwoDimensionalCursor> PipeAxialLegs()
        {
            var legs = new List<TwoDimensionalCursor>();
            var legNumber = new Dictionary<int, List<TwoDimensionalPoint>>();

            if (_contexts == null)
            {
                return legs;
            }

            // A zero or negative thickness gives no legs instead of looping, because every depth
            // step depends on it.
            if (_partThickness.Value <= 0)
            {
                return legs;
            }

            int i = 0;
            int newLegNumber = 0;
            while (i < MaximumLegsCount)
            {
                // Reset to true on each pass, so the first context whose ray misses the inner
                // surface bumps newLegNumber and starts a separate group.
                bool beam = true;
                foreach (var context in _contexts.Value)
                {
                    // Only the first position returned for the context is used as its segment.
                    var positions = _angleCorrectedBeamFormationPositioningProvider.GetContextPositions((int)context.ID);
                    var segmentPosition = positions.First();

                    var segmentStart = segmentPosition.Start.Y;
                    var segmentEnd = segmentPosition.End.Y;

                    // The multiplier is i + 1, so the first leg sits at one skip depth. The flag
                    // from this call also sets the leg grouping on that pass.
                    double firstRayMaxLength = (i + 1) * ComputeFirstRayLength(context, out var rayTouchInnerDiameter);

                    // A change in whether the ray reaches the inner surface moves later points
                    // into a new group, so hits from the two cases are never joined.
                    if (beam != rayTouchInnerDiameter)
                    {
                        beam = rayTouchInnerDiameter;
                        newLegNumber++;
                    }

                    if (firstRayMaxLength >= segmentStart && firstRayMaxLength <= segmentEnd)
                    {
                        var segment = new FoundationCLI.Geometry3D.LineSegment(new FoundationCLI.Geometry3D.Point(segmentPosition.Start.X, segmentPosition.Start.Y, 0), new FoundationCLI.Geometry3D.Point(segmentPosition.End.X, segmentPosition.End.Y, 0));

                        // The line runs from one unit before the X axis start to the X axis end at
                        // Y equal to the depth, so the segment's X extent within that range can be
                        // hit.
                        var verticalLine = new FoundationCLI.Geometry3D.LineSegment(new FoundationCLI.Geometry3D.Point(_xAxis.Start.Value - 1, firstRayMaxLength, 0), new FoundationCLI.Geometry3D.Point(_xAxis.End.Value, firstRayMaxLength, 0));
                        var intersection = verticalLine.CalculateIntersection(segment);

                        FoundationCLI.Geometry3D.Point intersectionPoint = null;
                        if (intersection.IntersectionPoints.Any())
                        {
                            intersectionPoint = intersection.IntersectionPoints.First();
                        }

                        if (intersectionPoint != null)
                        {
                            // Group lists are created on the first hit for a key.
                            if (!legNumber.ContainsKey(i + newLegNumber))
                            {
                                var segmentPoints = new List<TwoDimensionalPoint>();
                                legNumber.Add(i + newLegNumber, segmentPoints);
                            }
                            legNumber[i + newLegNumber].Add(new TwoDimensionalPoint(intersectionPoint.X, intersectionPoint.Y));
                        }
                    }
                    else if (legNumber.ContainsKey(i + newLegNumber))
                    {
                        // A context that misses after its group already has points closes that
                        // group. The counter moves on and an empty list is pre-added, so later
                        // hits start a new polyline instead of joining across the gap.
                        if (legNumber[i + newLegNumber].Count > 0)
                        {
                            newLegNumber++;
                            var segmentPoints = new List<TwoDimensionalPoint>();
                            legNumber.Add(i + newLegNumber, segmentPoints);
                        }
                    }
                }

                i++;
                if (!_showMultipleLegs.Value)
                {
                    break;
                }
            }

            // Consecutive points in a group become segments keyed by running count. A group with
            // zero or one point yields a cursor with no segments, which is still added.
            foreach (var point in legNumber.Values)
            {
                var cursor = new TwoDimensionalCursor(_xAxis, _yAxis, UltrasoundColors.White, CursorUsage.Measure, AxisType.Ultrasound, null);
                for (int j = 0; j < point.Count; j++)
                {
                    if (j + 1 < point.Count)
                    {
                        var segment = new TwoDimensionalSegment { Start = point[j], End = point[j + 1] };
                        cursor.SegmentsInternal.Add(cursor.SegmentsInternal.Count, segment);
                    }
                }
                legs.Add(cursor);
            }

            return legs;
        }

        /// <summary>
        /// With outer radius R, thickness t and refracted angle θ, the path length h to the inner
        /// radius R − t satisfies h² − 2R·cosθ·h + (2Rt − t²) = 0 by the law of cosines. The return
        /// value is h·cosθ. Example: R = 50, t = 10, θ = 45° gives b² = 5000 and 4c = 3600, roots ≈
        /// 16.65 and 54.06; the smaller is the first hit, and 16.65 × 0.7071 ≈ 11.77.
        /// </summary>
        private double ComputeFirstRayLength(IContext context, out bool rayTouchInnerDiameter)
        {
            double thickness = _partThickness.Value;
            double outerRadius = _specimen.Pipe.OuterDiameter.Value / 2;
            double refractedAngleDeg = context.BeamPositioning.RefractedAngle;
            double refractedAngleRad = Math.PI * refractedAngleDeg / 180;

            double b = -2 * outerRadius * Math.Cos(refractedAngleRad);
            double bSquare = b * b;
            double c = 2 * outerRadius * thickness - thickness * thickness;
            double delta = bSquare - 4 * c;

            double hypothenuse = 0;
            rayTouchInnerDiameter = true;

            // Two real roots: the ray crosses the inner circle and the nearer crossing is used.
            if (Comparison.IsGreaterThan(bSquare, 4 * c))
            {
                double x2 = -1 * (b + Math.Sqrt(delta)) / 2;
                double x1 = -1 * (b - Math.Sqrt(delta)) / 2;
                hypothenuse = Math.Min(x2, x1);
            }
            else if (Comparison.AreApproximatelyEqual(bSquare, 4 * c))
            {
                // A double root is tangent to the inner circle, at h = −b/2 = R·cosθ.
                hypothenuse = outerRadius * Math.Cos(refractedAngleRad);
            }
            else if (Comparison.IsGreaterThan(4 * c, bSquare))
            {
                // No real root: the ray misses the inner circle and runs the chord 2R·cosθ back to
                // the outer surface, which the out flag reports. If none of the three comparisons
                // holds, h stays 0 and the flag stays true.
                hypothenuse = 2 * outerRadius * Math.Cos(refractedAngleRad);
                rayTouchInnerDiameter = false;
            }

            return hypothenuse * Math.Cos(refractedAngleRad);
        }

        /// <summary>
        /// Places horizontal lines at t, 2t, 3t… up to the Y axis end and keeps those at or past
        /// the Y axis start. Example: t = 10, start 15, end 45 gives lines at 20, 30 and 40. With
        /// multiple legs off, only depth t is tried, so with start 15 no line is made.
        /// </summary>
        private List<TwoDimensionalCursor> LinearThicknessLegs()
        {
            var legs = new List<TwoDimensionalCursor>();

            if (_partThickness.Value <= 0)
            {
                return legs;
            }

            double start = _yAxis.Start.Value;
            double end = _yAxis.End.Value;

            double thickness = _partThickness.Value;
            double pos = thickness;

            int i = 0;
            LabelPosition labelPosition = LabelPosition.OppositeSideFromReferenceAxisRuler;

            // The counter only grows for visible lines, so depths skipped below the axis start do
            // not count toward MaximumLegsCount.
            while (pos <= end && i < MaximumLegsCount)
            {
                if (pos >= start)
                {
                    var cursor = new TwoDimensionalCursor(_xAxis, _yAxis, UltrasoundColors.White, CursorUsage.Measure, AxisType.Ultrasound, null);
                    var segment = new TwoDimensionalSegment
                    {
                        Start = new TwoDimensionalPoint(_xAxis.Start.Value, pos),
                        End = new TwoDimensionalPoint(_xAxis.End.Value, pos)
                    };

                    cursor.SegmentsInternal.Add(0, segment);
                    legs.Add(cursor);
                    i ++;
                }

                labelPosition = InvertLabelPosition(labelPosition);
                pos += thickness;

                if (!_showMultipleLegs.Value)
                {
                    break;
                }
            }

            return legs;
        }

        /// <summary>
        /// Does nothing while unbound; otherwise each cursor is disposed before the list is
        /// emptied.
        /// </summary>
        private void ClearLegs()
        {
            if (_legs == null)
            {
                return;
            }

            foreach (var leg in _legs)
            {
                leg.Dispose();
            }
            _legs.Clear();
        }

        /// <summary>
        /// Maps OppositeSideFromReferenceAxisRuler to SameSideAsReferenceAxisRuler and any other
        /// value to OppositeSideFromReferenceAxisRuler.
        /// </summary>
        private static LabelPosition InvertLabelPosition(LabelPosition labelPosition)
        {
            return labelPosition != LabelPosition.OppositeSideFromReferenceAxisRuler ? LabelPosition.OppositeSideFromReferenceAxisRuler : LabelPosition.SameSideAsReferenceAxisRuler;
        }

        #endregion

        #region Nested Type

        /// <summary>
        /// Holds the inputs of the last rebuild. Doubles are compared with tolerance, while enums
        /// and flags must match exactly.
        /// </summary>
        private class LastUpdateValues
        {
            #region Fields

            private PartType _partType;
            private ScanOrientation _pipeScanOrientation;
            private double _partThickness;
            private double _axisStart;
            private double _axisEnd;
            private bool _showLegs;
            private bool _showMultipleLegs;
            private double _indexOffset;
            private double _skewAngle;

            #endregion

            #region Public Methods

            /// <summary>
            /// Returns true as soon as any one input differs from the stored value.
            /// </summary>
            public bool NeedToUpdate(PartType partType, ScanOrientation pipeScanOrientation,
                double partThickness, double axisStart, double axisEnd, bool showLegs, bool showMultipleLegs, double indexOffset, double skewAngle)
            {
                return _partType != partType
                    || _pipeScanOrientation != pipeScanOrientation
                    || !Comparison.AreApproximatelyEqual(_partThickness, partThickness)
                    || !Comparison.AreApproximatelyEqual(_axisStart, axisStart)
                    || !Comparison.AreApproximatelyEqual(_axisEnd, axisEnd)
                    || _showLegs != showLegs
                    || _showMultipleLegs != showMultipleLegs
                    || !Comparison.AreApproximatelyEqual(_indexOffset, indexOffset)
                    || !Comparison.AreApproximatelyEqual(_skewAngle, skewAngle);
            }

            public void SetValues(PartType partType, ScanOrientation pipeScanOrientation, double partThickness,
                double axisStart, double axisEnd, bool showLegs, bool showMultipleLegs, double indexOffset, double skewAngle)
            {
                _partType = partType;
                _pipeScanOrientation = pipeScanOrientation;
                _partThickness = partThickness;
                _axisStart = axisStart;
                _axisEnd = axisEnd;
                _showLegs = showLegs;
                _showMultipleLegs = showMultipleLegs;
                _indexOffset = indexOffset;
                _skewAngle = skewAngle;
            }

            #endregion
        }

        #endregion
    }
}
