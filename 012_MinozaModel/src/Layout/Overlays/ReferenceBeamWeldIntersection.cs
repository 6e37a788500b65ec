/*
 * Places a single marker where the reference beam path first crosses the weld profile in the end
 * view, and reports the angle between beam and weld at that point. Update rebuilds the point from
 * the reference beam's first set of segment positions and from the weld side that the skew
 * selects, converting the crossing to axis ratios. It raises Changed even when nothing was found.
 * BindToConfiguration and SetCurrentReferenceBeam supply the specimen, axes, perspective and beam,
 * and events from the horizontal axis and the beam call Update again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FoundationCLI.Geometry3D;
using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Overlays.ThreeDimensionalSegment;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Overlays
{
    internal class ReferenceBeamWeldIntersection : IReferenceBeamWeldIntersection, ITwoDimensionalPointsIndicator
    {
        #region Fields

        /// <summary>
        /// Holds at most one point, because Update stops at the first intersection.
        /// </summary>
        private readonly List<TwoDimensionalPoint> _pointsPositions = new List<TwoDimensionalPoint>(1);
        private ISpecimen _specimen;
        private IAxis _verticalAxis;
        private IAxis _horizontalAxis;
        private Perspective _perspective;
        private IReferenceBeam _referenceBeam;

        #endregion Fields

        #region IReferenceBeamWeldIntersection Members

        public event Action Changed;

        public bool IsVisible
        {
            get
            {
                // A null beam or a null specimen counts as not visible.
                return (_referenceBeam?.IsVisible ?? false)
                        && (_specimen?.HasWeld ?? false)
                        && (_perspective == Perspective.End);
            }
        }

        public Color Color                                 
        {
            get { return UltrasoundColors.Black; }
        }

        public IReadOnlyList<TwoDimensionalPoint> PointPositions
        {
            get { return _pointsPositions; }
        }

        /// <summary>
        /// Null until an intersection is found. Otherwise it is 180 minus the weld-to-beam angle,
        /// so 60 degrees between them reports 120.
        /// </summary>
        public double? Angle { get; private set; }

        /// <summary>
        /// Handlers on the previous axis and beam are removed before the fields change, so events
        /// from an old configuration no longer reach Update.
        /// </summary>
        public void BindToConfiguration(ISpecimen specimen, IAxis verticalAxis, IAxis horizontalAxis, Perspective perspective)
        {
            UnsubscribeFromEvents();
            _specimen = specimen;
            _verticalAxis = verticalAxis;
            _horizontalAxis = horizontalAxis;
            _perspective = perspective;
            SubscribeToEvents();
        }

        public void UnbindFromConfiguration()
        {
            // Handlers are detached before the references are nulled, so they come off the same
            // objects they were attached to.
            UnsubscribeFromEvents();
            _specimen = null;
            _verticalAxis = null;
            _horizontalAxis = null;
            _referenceBeam = null;
        }

        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        public void Update()
        {
            // Clearing first means that a hidden overlay, or a miss, leaves an empty list and a
            // null Angle for listeners.
            _pointsPositions.Clear();
            Angle = null;
            
            if (IsVisible)
            {
                var segmentPositions = _referenceBeam.SegmentPositions.FirstOrDefault();
                if (segmentPositions != null)
                {
                    var weldGeometry = _specimen.WeldGeometry;
                    var weldSegments = weldGeometry.LeftSideSegments;

                    // A skew of about 270 degrees relative to the mechanical axis selects the
                    // right-hand weld side; any other skew uses the left side.
                    if (_referenceBeam.CurrentContext.BeamPositioning.SkewRelativeToMechanical.AreApproximatelyEqual(270))
                    {
                        weldSegments = weldGeometry.RightSideSegments;
                    }

                    // Weld segments are put through the weld's transformation matrix before they
                    // are intersected with the beam.
                    var scaledWeldSegments = SegmentsUtils.GetCorrectedSegments(weldSegments,
                                                                                weldGeometry.TransformationMatrix.Value);

                    var foundIntersection = false;
                    // Positions are read in pairs, each pair forming one beam segment. Because i
                    // is advanced inside the body and again by the loop, the pairs are (0,1),
                    // (2,3) and so on.
                    for (var i = 0; i < segmentPositions.Count; i++)
                    {
                        var point1 = segmentPositions[i];
                        var point2 = segmentPositions[++i];

                        // The beam segment lies in the X = 0 plane, with index as Y and depth as
                        // Z. The intersection's Y therefore maps to the horizontal axis and its Z
                        // to the vertical axis.
                        var refBeamSegment = new LineSegment(new Point(0, point1.Index, point1.Depth),
                                                             new Point(0, point2.Index, point2.Depth));

                        foreach (var scaledWeldSegment in scaledWeldSegments)
                        {
                            // Weld segments are tried in order, and the first one that crosses
                            // this beam segment wins; later crossings are ignored.
                            var intersection = scaledWeldSegment.CalculateIntersection(refBeamSegment);
                            if (intersection == null || !intersection.IntersectionPoints.Any())
                            {
                                continue;
                            }

                            var intersectionPoint = intersection.IntersectionPoints.First();

                            var intersectionPointX = _horizontalAxis.ConvertValueToRatio(intersectionPoint.Y);
                            var intersectionPointY = _verticalAxis.ConvertValueToRatio(intersectionPoint.Z);
                            _pointsPositions.Add(new TwoDimensionalPoint(intersectionPointX, intersectionPointY));

                            var angleBetweenWeldBeam = GetAngleBetweenSegments(scaledWeldSegment, refBeamSegment, intersectionPoint);
                            Angle = 180 - angleBetweenWeldBeam.Degrees;

                            foundIntersection = true;

                            break;
                        }

                        if (foundIntersection)
                        {
                            break;
                        }
                    }
                }
            }
            RaiseChangedEvent();
        }


        /// <summary>
        /// Only raises Changed. PointPositions and Angle keep their last values until Update runs,
        /// while IsVisible already reflects the new perspective.
        /// </summary>
        public void SetPerspective(Perspective perspective)
        {
            if (_perspective == perspective)
            {
                return;
            }

            _perspective = perspective;
            RaiseChangedEvent();
        }

        /// <summary>
        /// Moves the Changed subscription from the previous beam to the new one without recomputing
        /// the intersection.
        /// </summary>
        public void SetCurrentReferenceBeam(IReferenceBeam referenceBeam)
        {
            if (_referenceBeam != null)
            {
                _referenceBeam.Changed -= OnReferenceBeamChanged;
            }

            _referenceBeam = referenceBeam;

            if (_referenceBeam != null)
            {
                _referenceBeam.Changed += OnReferenceBeamChanged;
            }
        }
        #endregion IReferenceBeamWeldIntersection Members

        #region Private Methods

        private void SubscribeToEvents()
        {
            if (_horizontalAxis != null)
            {
                _horizontalAxis.Start.PropertyChanged += OnAxisPropertyChanged;
                _horizontalAxis.Range.PropertyChanged += OnAxisPropertyChanged;
            }

            if (_referenceBeam != null)
            {
                _referenceBeam.Changed += OnReferenceBeamChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (_horizontalAxis != null)
            {
                _horizontalAxis.Start.PropertyChanged -= OnAxisPropertyChanged;
                _horizontalAxis.Range.PropertyChanged -= OnAxisPropertyChanged;
            }

            if (_referenceBeam != null)
            {
                _referenceBeam.Changed -= OnReferenceBeamChanged;
            }
        }

        private void OnAxisPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a PropertyChanged for Value triggers a recompute; other property names are
            // ignored.
            if (e.PropertyName != "Value") return;
            Update();
        }

        private void OnReferenceBeamChanged()
        {
            Update();
        }

        private void RaiseChangedEvent()
        {
            Changed?.Invoke();
        }

        /// <summary>
        /// Arc weld segments are passed the intersection point along with the beam segment; any
        /// other segment is cast to LineSegment and compared with the beam segment alone.
        /// </summary>
        private static Angle GetAngleBetweenSegments(ISegment weldSegment, LineSegment refBeamSegment,
                                                 Point intersectionPoint)
        {
            var arcSegment = weldSegment as ArcSegment;
            return arcSegment != null
                ? SegmentsUtils.AngleBetweenSegments(arcSegment, refBeamSegment, intersectionPoint)
                : SegmentsUtils.AngleBetweenSegments(weldSegment as LineSegment, refBeamSegment);
        }
        
        #endregion Private Methods
    }
}
