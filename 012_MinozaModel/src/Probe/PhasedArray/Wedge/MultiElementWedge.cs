using System;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Display;
using Minoza.Model.Extensions;
using Minoza.Model.Geometry;
using Minoza.Model.Tool;

namespace Minoza.Model.Probe.PhasedArray.Wedge
{
    /// <summary>
    /// Editable view of a single wedge: validates geometry and rebuilds the 3D solids and
    /// indicators when the builder changes.
    /// </summary>
    public class MultiElementWedge : MultiElementWedgeBase, IMultiElementWedge
    {
        private const double MetersToMillimeters = 1000;
        private readonly IPhasedArrayWedgeBuilder _phasedArrayWedgeBuilder;
        private readonly SimpleValueProperty<bool> _isWedgeInvalid;
        private readonly bool _isReadOnly;
        private readonly SimpleNumericProperty<double> _wedgeDiameter;

        public IValueProperty<bool> IsWedgeInvalid
        {
            get { return _isWedgeInvalid; }
        }

        public bool IsProfiled { get; }

        public INumericProperty<double> WedgeDiameter
        {
            get { return _wedgeDiameter; }
        }
        /// <summary>
        /// This overload leaves builder, validity flag and diameter unset and subscribes to
        /// nothing, so only base members work.
        /// </summary>
        public MultiElementWedge(IPhasedArrayContactProbeBuilder phasedArrayContactProbeBuilder, bool isReadOnly, UnitSystem unitSystem)
            : base(phasedArrayContactProbeBuilder?.WedgeBuilder, isReadOnly, unitSystem)
        {
        }

        public MultiElementWedge(IPhasedArrayProbeBuilder phasedArrayProbeBuilder, bool isReadOnly, UnitSystem unitSystem)
            : base(phasedArrayProbeBuilder?.WedgeBuilder, isReadOnly, unitSystem)
        {
            // Null check follows the base call, which has already received the possibly null
            // builder.
            var builder = phasedArrayProbeBuilder?.WedgeBuilder;
            if (builder == null)
            {
                throw new ArgumentNullException("phasedArrayProbeBuilder");
            }
            _phasedArrayWedgeBuilder = builder;
            _isWedgeInvalid = InitializeIsWedgeInvalid();
            _isReadOnly = isReadOnly;

            var wedgeDiameterParameters = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);
            IsProfiled = _phasedArrayWedgeBuilder.CalibrationProfileBuilder.IsProfiled;
            _wedgeDiameter = InitializeWedgeDiameter(wedgeDiameterParameters);
            // Read only wedges are never subscribed or prebuilt, so their solids and indicators
            // are not computed here.
            if (!isReadOnly)
            {
                // Builds the solids once up front so they exist before the first change event.
                OnWedgeChanged(true);
                phasedArrayProbeBuilder.Changed += OnChanged;
            }
        }

        public double GetPrimaryOffsetInMeter()
        {
            return _phasedArrayWedgeBuilder.OffsetBuilder.Primary.Value;
        }

        public double GetTertiaryOffsetInMeter()
        {
            return _phasedArrayWedgeBuilder.OffsetBuilder.Tertiary.Value;
        }

        private bool IsReadOnly()
        {
            return _isReadOnly;
        }

        private SimpleNumericProperty<double> InitializeWedgeDiameter(UnitParameters<double> unitParameters)
        {
            // The allowed range follows the part diameter limits each time it is read, not at
            // construction.
            return new SimpleNumericProperty<double>(
                () => _phasedArrayWedgeBuilder.CalibrationProfileBuilder.WedgeDiameter,
                value => { _phasedArrayWedgeBuilder.CalibrationProfileBuilder.WedgeDiameter = value; },
                () => _phasedArrayWedgeBuilder.PartDiameter.Minimum,
                () => _phasedArrayWedgeBuilder.PartDiameter.Maximum,
                IsReadOnly,
                unitParameters);
        }

        private SimpleValueProperty<bool> InitializeIsWedgeInvalid()
        {
            // No setter: the value is derived and refreshed through NotifyValuePropertyChanged
            // after shape changes.
            return new SimpleValueProperty<bool>(
            GetIsWedgeInvalid,
            null,
            () => false);
        }

        protected override void OnChanged(bool shapeChanged)
        {
            OnWedgeChanged(shapeChanged);
        }

        private void OnWedgeChanged(bool shapeChanged)
        {
            if (shapeChanged)
            {
                var actualWedge = _phasedArrayWedgeBuilder.BuildResult();
                // Rotates the built wedge 90 degrees about the first axis before geometry and
                // indicators are derived; indicators use this same transform.
                actualWedge.Shape.SetTransformation(90, 0, 0, 0);

                ProbeGeometry wedgeGeometry = new ProbeGeometry(actualWedge);
                UpdateIndicators(wedgeGeometry, actualWedge.Shape.Transform.Value);

                ProbeSolids = new ProbeSolids(wedgeGeometry);
                // Validity depends on shape only, so it is re-notified just when the shape
                // changed; Changed still fires for every change.
                _isWedgeInvalid.NotifyValuePropertyChanged();
            }
            InvokeChanged(shapeChanged);
        }

        private void UpdateIndicators(ProbeGeometry probeGeometry, TransformationMatrix matrix)
        {
            UpdateFirstElementIndicator(probeGeometry);
            UpdateReversedIndicator(probeGeometry, matrix);
            UpdateAngleIndicator(probeGeometry, matrix);
        }

        private void UpdateFirstElementIndicator(ProbeGeometry probeGeometry)
        {
            // Offsets are stored in meters; the scene uses millimeters, e.g. 0.012 m becomes 12
            // mm. Tertiary and secondary go to y and z.
            var x = _phasedArrayWedgeBuilder.OffsetBuilder.Primary.Value * MetersToMillimeters;
            var y = _phasedArrayWedgeBuilder.OffsetBuilder.Tertiary.Value * MetersToMillimeters;
            var z = _phasedArrayWedgeBuilder.OffsetBuilder.Secondary.Value * MetersToMillimeters;
            var firstElement = new Point3d(x, y, (z));
            probeGeometry.FirstElementIndicator = firstElement;
        }

        /// <summary>
        /// Invalid when the first element, pushed by pocket depth along the tilted axis, lies
        /// outside the wedge's height or length bounds.
        /// </summary>
        private bool GetIsWedgeInvalid()
        {
            //Hack to get 0.0 as delta for fusion (e-18)
            var angleRad = _phasedArrayWedgeBuilder.Angle.Value.ConvertDegreesToRadians();
            // Angles within 0.0001 rad count as zero, avoiding division by a near-zero tangent in
            // the X limit.
            var isFusion = Math.Abs(angleRad).IsSmallerThanOrEqual(0.0001);
            var tanO = Math.Tan(angleRad);
            var firstElementCoord = (new Point(_phasedArrayWedgeBuilder.OffsetBuilder.Primary.Value * MetersToMillimeters,
                                     _phasedArrayWedgeBuilder.OffsetBuilder.Secondary.Value * MetersToMillimeters,
                                     -_phasedArrayWedgeBuilder.OffsetBuilder.Tertiary.Value * MetersToMillimeters)
                                 + new Vector(0, 0, -_phasedArrayWedgeBuilder.PocketDepth.Value * MetersToMillimeters)
                                    .RotateVectorAroundYAxis(angleRad));

            var XLimit = Math.Abs(firstElementCoord.X);

            if (!isFusion)
            {
                // Removes the run needed to climb from the element to full height at this slope;
                // e.g. height 30, |z| 10, tan 0.5 removes 40.
                XLimit -= (_phasedArrayWedgeBuilder.Height.Value * MetersToMillimeters - Math.Abs(firstElementCoord.Z)) / tanO;
            }

            // No fusion guard is needed here because tan is multiplied; at zero angle this reduces
            // to |z|.
            var ZLimit = Math.Abs(firstElementCoord.Z) -
                (_phasedArrayWedgeBuilder.Length.Value * MetersToMillimeters - Math.Abs(firstElementCoord.X)) * tanO;

            return XLimit.IsSmallerThanOrEqual(0) || ZLimit.IsSmallerThanOrEqual(0);
        }

        /// <summary>
        /// Update the ReversedIndicator, then transform it with the `modelTransform` so it is placed correctly
        /// in the model scene. The `probeGeometry` is passed here so every other indicator can also be read from it inside
        /// this function, however, this is not done right now, only inside `GetIsWedgeInvalid()`, for example
        /// to get the current wedge angle. This function will become useless if all access to
        /// business builder layer is removed and all indicators are calculated with geometry data
        /// inside the Solids.
        /// </summary>
        /// <param name="probeGeometry"></param>
        /// <param name="modelTransform"></param>
        private void UpdateReversedIndicator(ProbeGeometry probeGeometry, TransformationMatrix modelTransform)
        {
            var xOffset = _phasedArrayWedgeBuilder.OffsetBuilder.Primary.Value * MetersToMillimeters;
            var yOffset = _phasedArrayWedgeBuilder.OffsetBuilder.Tertiary.Value * MetersToMillimeters;

            var wedgeOffset = _phasedArrayWedgeBuilder.PocketDepth.Value * MetersToMillimeters;
            var wedgeHeight = _phasedArrayWedgeBuilder.Height.Value * MetersToMillimeters;
            var wedgeLength = _phasedArrayWedgeBuilder.Length.Value * MetersToMillimeters;
            var wedgeAngle = _phasedArrayWedgeBuilder.Angle.Value.ConvertDegreesToRadians();


            // Find second Point in W-Z Plane (W, Y, Z) = (m_Position, 0, -wedgeOffset)
            var startPoint = (new Point(xOffset, 0, -yOffset)
                              + new Vector(0, 0, -wedgeOffset)
                                .RotateVectorAroundYAxis(wedgeAngle));



            // Find the x-Coordinate of the point on the LineSegment from point startPoint(found above) to
            // Tip{x, z}(wedgeLength, WedgeHeight) with Z == WedgeHeight
            var outer_w_1 = Math.Abs(xOffset)
                - ((wedgeHeight - Math.Abs(yOffset)) / Math.Tan(wedgeAngle));



            var outer_z_1 = Math.Abs(yOffset)
                    - ((wedgeLength - Math.Abs(xOffset)) * Math.Tan(wedgeAngle));

            var p3 = new Point(-wedgeLength, 0.0, 0.0);
            var p4 = new Point(-wedgeLength, 0.0, -outer_z_1);
            var p5 = new Point(-outer_w_1, 0, -wedgeHeight);

            var p6 = new Point(0.0, 0.0, -wedgeHeight);

            // At zero angle or when p5 falls past the origin edge, the top corner p6 ends the
            // segment instead.
            var p_1 = wedgeAngle.AreApproximatelyEqual(0.0) || p5.X > p6.X ? p6 : p5;
            var finalP_1 = p_1;
            var finalP_2 = wedgeAngle.AreApproximatelyEqual(0.0) ?
                new Point(-wedgeLength, 0.0, -wedgeHeight) :
                (p4.Z > p3.Z ? p3 : p4);

            var finalVector = finalP_1 - finalP_2;
            var pointToProject = startPoint - finalP_2;
            // Projects the start point onto the border line so the indicator ends where the
            // element lines up with that border.
            var projectionVector = (finalVector.DotProductWith(pointToProject)
                                    / finalVector.DotProductWith(finalVector)) * finalVector;
            finalP_1 = finalP_2 + projectionVector;

            var distance = (finalP_2 - finalP_1).Length;

            if (distance.AreApproximatelyEqual(0.0))
            {
                /*
                 * when we don't have an intersection point with the wedge's border,
                 * the extrapolation must be done taking into account the "not visible"
                 * part of the LineSegment that represents the FirstElementIndicator.
                 * Due to the LineSegment's size of 10mm, to achieve a extrapolation of
                 * 3mm, the start point must have its orientation reversed, so it can
                 * be extrapolated in the reverse direction of the direction vector from
                 * finalP2 ("real" start of the line) to finalP1 (end of the indicator),
                 * the end point of the indicator stays the same.
                 */
                var orientationFix = -3 / (finalP_2 - p_1).Length;
                finalP_2 = finalP_2.WeightedLinearInterpolate(p_1, orientationFix);
            }
            else
            {
                // Scales the interpolation so the segment is 3 mm long; e.g. distance 12 gives
                // weight 0.25.
                var lineSegmentSize = 3 / distance;
                finalP_2 = finalP_1.WeightedLinearInterpolate(finalP_2, lineSegmentSize);
            }

            // Shifts both ends 1.5 mm along the tilted axis so the indicator sits off the wedge
            // surface.
            var zPositiveOffset = new Vector(0.0, 0.0, -1.5).RotateVectorAroundYAxis(wedgeAngle);

            finalP_1 = finalP_1 + zPositiveOffset;
            finalP_2 = finalP_2 + zPositiveOffset;

            // Finding the final ReversedIndicator
            var lineSegment = new LineSegment3d(finalP_1.X, -finalP_1.Z, finalP_1.Y, finalP_2.X, -finalP_2.Z, finalP_2.Y);
            lineSegment.Transform(modelTransform);
            probeGeometry.ReversedIndicator = lineSegment;
        }
    }
}
