/*
 * Exposes a dual phased-array wedge for editing and display by wrapping the DualWedgeBuilder taken
 * from a probe builder. Damping, roof angle, squint angle and transducer separation are properties
 * whose getter, setter and limits all read and write straight through to that builder, so no value
 * is cached here. Unless read-only, the constructor builds the wedge once and then subscribes to
 * the probe builder's Changed event. Each shape change rebuilds the wedge, derives millimeter
 * indicator geometry, replaces ProbeSolids and refreshes the computed IsWedgeInvalid flag before
 * raising the change onward.
 */
namespace Minoza.Model.Probe.PhasedArray.Wedge
{
	using System;
	using System.Collections.Generic;
	using BaseUtil.Net.Math;
	using BaseUtil.Net.Unit;
	using BaseUtil.Net.Value.Presentation;
	using FoundationCLI.Geometry3D;
	using Minoza.BusinessCore.PhasedArray;
	using Minoza.Model.Display;
	using Minoza.Model.Geometry;
	using Minoza.Model.Tool;

	public class MultiElementDualWedge : MultiElementWedgeBase, IMultiElementDualWedge
	{
	    #region Constants

	    /// <summary>
	    /// Multiplies builder lengths, read as meters, into the millimeter coordinates used for all
	    /// indicator geometry below.
	    /// </summary>
	    private const double MetersToMillimeters = 1000;

	    #endregion

		#region Private Fields

		/// <summary>
		/// Every property delegate goes through this builder at call time, so reads always reflect
		/// the builder's current state.
		/// </summary>
		private readonly IPhasedArrayDualWedgeBuilder _phasedArrayDualWedgeBuilder;

		private readonly SimpleValueProperty<bool> _damping;
		private readonly SimpleNumericProperty<double> _roofAngle;
		private readonly SimpleNumericProperty<double> _squintAngle;
		private readonly SimpleNumericProperty<double> _transducerSeparation;
		private readonly SimpleValueProperty<bool> _isWedgeInvalid;
		/// <summary>
		/// Returned by IsReadOnly(), which the numeric properties call to decide whether they can
		/// be edited.
		/// </summary>
		private readonly bool _isReadOnly;

		#endregion

		#region Public Properties

		public IValueProperty<bool> Damping
		{
			get { return this._damping; }
		}

		public INumericProperty<double> RoofAngle
		{
			get { return this._roofAngle; }
		}

		public INumericProperty<double> SquintAngle
		{
			get { return this._squintAngle; }
		}

		public INumericProperty<double> TransducerSeparation
		{
			get { return this._transducerSeparation; }
		}

		/// <summary>
		/// Has no backing value: each read recomputes the flag from the builder's current geometry.
		/// </summary>
		public IValueProperty<bool> IsWedgeInvalid
		{
			get { return this._isWedgeInvalid; }
		}

		#endregion

		#region Constructor

		public MultiElementDualWedge(IPhasedArrayProbeBuilder phasedArrayProbeBuilder, bool isReadOnly, UnitSystem unitSystem)
			: base(phasedArrayProbeBuilder?.DualWedgeBuilder, isReadOnly, unitSystem)
		{
			// The null-conditional read makes one check cover both a null probe builder and a
			// probe builder whose DualWedgeBuilder is null.
			var phasedArrayDualWedgeBuilder = phasedArrayProbeBuilder?.DualWedgeBuilder;
			if (phasedArrayDualWedgeBuilder == null)
			{
				throw new ArgumentNullException("phasedArrayProbeBuilder");
			}

			this._phasedArrayDualWedgeBuilder = phasedArrayDualWedgeBuilder;
			this._isReadOnly = isReadOnly;
			// Only the transducer separation is a distance; the angle properties get fixed degree
			// parameters instead.
			var unitParameters = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);

			this._damping = this.InitializeDamping();
			this._roofAngle = this.InitializeRoofAngle();
			this._squintAngle = this.InitializeSquintAngle();
			this._transducerSeparation = this.InitializeTransducerSeparation(unitParameters);
			this._isWedgeInvalid = this.InitializeIsWedgeInvalid();

			// Read-only instances skip the initial build and the subscription, so they set no
			// indicators or ProbeSolids here and do not follow later builder changes.
			if (isReadOnly)
			{
				return;
			}

			// Builds the wedge and indicators once before subscribing, so the first geometry
			// exists without waiting for a builder change.
			this.OnWedgeChanged(true);
			phasedArrayProbeBuilder.Changed += this.OnChanged;
		}

		public double GetPrimaryOffsetInMeter()
		{
			// Returned as stored by the builder, with no millimeter scaling.
			return this._phasedArrayDualWedgeBuilder.OffsetBuilder.Primary.Value;
		}

		public double GetTertiaryOffsetInMeter()
		{
			return this._phasedArrayDualWedgeBuilder.OffsetBuilder.Tertiary.Value;
		}

		#endregion

		#region Initialize

		private SimpleValueProperty<bool> InitializeIsWedgeInvalid()
		{
			// The flag is derived from geometry, so no setter is passed.
			Func<bool> getter = this.GetIsWedgeInvalid;
			Func<bool> isReadonly = () => false;
			return new SimpleValueProperty<bool>(getter, null, isReadonly);
		}

		private SimpleValueProperty<bool> InitializeDamping()
		{
			Func<bool> getter = () => this._phasedArrayDualWedgeBuilder.Damping.Value;
			Action<bool> setter = value => this._phasedArrayDualWedgeBuilder.Damping.Value = value;
			// Always reports read-only, independent of _isReadOnly, even though a setter is wired
			// to the builder.
			Func<bool> isReadonly = () => true;
			var result = new SimpleValueProperty<bool>(getter, setter, isReadonly);

			return result;
		}

		private SimpleNumericProperty<double> InitializeRoofAngle()
		{
			// Minimum and maximum are read from the builder on each call, so range limits follow
			// whatever the builder currently allows.
			var result = new SimpleNumericProperty<double>(() => this._phasedArrayDualWedgeBuilder.RoofAngle.Value, value => this._phasedArrayDualWedgeBuilder.RoofAngle.Value = value, () => this._phasedArrayDualWedgeBuilder.RoofAngle.Minimum, () => this._phasedArrayDualWedgeBuilder.RoofAngle.Maximum, this.IsReadOnly, DefaultUnitParameters.GetStandardDegreeParameters(2));
			return result;
		}

		private SimpleNumericProperty<double> InitializeSquintAngle()
		{
			var result = new SimpleNumericProperty<double>(() => this._phasedArrayDualWedgeBuilder.SquintAngle.Value, value => this._phasedArrayDualWedgeBuilder.SquintAngle.Value = value, () => this._phasedArrayDualWedgeBuilder.SquintAngle.Minimum, () => this._phasedArrayDualWedgeBuilder.SquintAngle.Maximum, this.IsReadOnly, DefaultUnitParameters.GetStandardDegreeParameters(2));
			return result;
		}

		private SimpleNumericProperty<double> InitializeTransducerSeparation(UnitParameters<double> unitParameters)
		{
			// Starts with the constructor's distance parameters; UpdateUnitSystem later swaps them
			// for the new unit system.
			var result = new SimpleNumericProperty<double>(() => this._phasedArrayDualWedgeBuilder.TransducerSeparation.Value, value => this._phasedArrayDualWedgeBuilder.TransducerSeparation.Value = value, () => this._phasedArrayDualWedgeBuilder.TransducerSeparation.Minimum, () => this._phasedArrayDualWedgeBuilder.TransducerSeparation.Maximum, this.IsReadOnly, unitParameters);
			return result;
		}

		private bool IsReadOnly()
		{
			return this._isReadOnly;
		}

		private bool GetIsWedgeInvalid()
		{
			// Checks whether the sloped wedge face and the roof peak together use up the wedge
			// height. Example: height 0.03, width 0.02, length 0.04, angle 30°, roof 10° gives
			// peak 0.01·tan10° ≈ 0.00176 and drop 0.04·tan30° ≈ 0.02309, leaving about 0.00514,
			// which is valid. At 40° the drop is about 0.03356, leaving about −0.00533, which is
			// invalid.
			var angleRad = AngleConversion.ConvertDegreesToRadians(this._phasedArrayDualWedgeBuilder.Angle.Value);
			var roofAngleRad = AngleConversion.ConvertDegreesToRadians(this._phasedArrayDualWedgeBuilder.RoofAngle.Value);

			var height = this._phasedArrayDualWedgeBuilder.Height.Value;
			var width = this._phasedArrayDualWedgeBuilder.Width.Value;
			var length = this._phasedArrayDualWedgeBuilder.Length.Value;

			var heightOfRoofPeak = 0.5 * width * Math.Tan(roofAngleRad);
			var lineEnd = length * Math.Tan(angleRad);

			var remainingOffset = height - lineEnd - heightOfRoofPeak;

			// On an axial outside-diameter part, adds the sagitta of the curved contact face. Note
			// that `diameter` holds half of PartDiameter. Example: with diameter 0.05 and width
			// 0.02, asin(0.2) ≈ 0.2014 and cos ≈ 0.9798, so about 0.00101 is added. If half the
			// width exceeds `diameter`, Math.Asin returns NaN, and remainingOffset becomes NaN.
			if (this.WedgePart.Value == WedgePartType.AxialOutsideDiameter)
			{
				var diameter = 0.5 * (double)this._phasedArrayDualWedgeBuilder.PartDiameter.Value;

				var angle = Math.Asin(0.5 * width / diameter);

				var cylinderOffsetAdjust = diameter - Math.Cos(angle) * diameter;

				remainingOffset += cylinderOffsetAdjust;
			}

			// Reports the wedge invalid only at or below −0.00001, so a remaining offset that is
			// only slightly negative from rounding still counts as valid.
			return Comparison.IsSmallerThanOrEqual(remainingOffset, -0.00001);
		}

		#endregion

		#region Private Methods

		#region OnWedgeChanged

		/// <summary>
		/// Routes base-class change notifications into the same rebuild path the constructor uses.
		/// </summary>
		protected override void OnChanged(bool shapeChanged)
		{
			this.OnWedgeChanged(shapeChanged);
		}

		private void OnWedgeChanged(bool shapeChanged)
		{
			// When the shape is unchanged, the rebuild is skipped but the change is still raised
			// below.
			if (shapeChanged)
			{
				var wedge = this._phasedArrayDualWedgeBuilder.BuildResult();
				// If the builder returns null, the previous indicators and ProbeSolids stay in
				// place, yet listeners of IsWedgeInvalid are still notified.
				if (wedge != null)
				{
					// The shape's transformation must be set before its matrix is read in the next
					// call, so the segment indicators share the shape's placement.
					wedge.Shape.SetTransformation(90, 0, 0, 0);
					var probeGeometry = new ProbeGeometry(wedge);

					this.UpdateIndicators(wedge.Shape.Transform.Value, probeGeometry);
					// Built from the same ProbeGeometry instance that the indicators were just
					// written into.
					this.ProbeSolids = new ProbeSolids(probeGeometry);
				}
				this._isWedgeInvalid.NotifyValuePropertyChanged();
			}

			this.InvokeChanged(shapeChanged);
		}

		#endregion

		public override void UpdateUnitSystem(UnitSystem unitSystem)
		{
			// Angle properties use fixed degree parameters, so only the separation needs new units
			// here; the base handles the rest.
			var standardDistanceParameters = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);
			this._transducerSeparation.UpdateUnitParameters(standardDistanceParameters);

			base.UpdateUnitSystem(unitSystem);
		}

		#region Indicators

		private void UpdateIndicators(TransformationMatrix matrix, ProbeGeometry probeGeometry)
		{
			// Line-segment indicators are transformed by the shape matrix, while the two element
			// points are stored in untransformed coordinates.
			this.UpdateSeparationIndicator(matrix, probeGeometry);
			this.UpdateFirstElementIndicator(probeGeometry);
			this.UpdateReceiverFirstElementIndicator(probeGeometry);
			this.UpdateAngleIndicator(probeGeometry, matrix);
			this.UpdateSquintAngleIndicator(matrix, probeGeometry);
			this.UpdateRoofAngleIndicator(matrix, probeGeometry);
		}

		private void UpdateSeparationIndicator(TransformationMatrix matrix, ProbeGeometry probeGeometry)
		{
			// Example: width 0.03, secondary offset 0.005 and separation 0.004 give a segment
			// along z from 10 mm to 6 mm. It sits half a millimeter beyond the wedge length in x
			// and half a millimeter below zero in y.
			var offset = (this._phasedArrayDualWedgeBuilder.Width.Value / 2 - this._phasedArrayDualWedgeBuilder.OffsetBuilder.Secondary.Value) * MetersToMillimeters;
			var endOffset = offset - this._phasedArrayDualWedgeBuilder.TransducerSeparation.Value * MetersToMillimeters;
			var x = -this._phasedArrayDualWedgeBuilder.Length.Value * MetersToMillimeters - 0.5;
			var separationIndicator = new LineSegment3d(x, -0.5, offset, x, -0.5, endOffset);
			separationIndicator.Transform(matrix);
			probeGeometry.SeparationIndicator = separationIndicator;
		}

		private void UpdateFirstElementIndicator(ProbeGeometry probeGeometry)
		{
			var xOffset = (double)this._phasedArrayDualWedgeBuilder.OffsetBuilder.Primary.Value * MetersToMillimeters;
			var yOffset = (double)this._phasedArrayDualWedgeBuilder.OffsetBuilder.Tertiary.Value * MetersToMillimeters;
			var zOffset = (this._phasedArrayDualWedgeBuilder.Width.Value / 2 - this._phasedArrayDualWedgeBuilder.OffsetBuilder.Secondary.Value) * MetersToMillimeters;

			var firstElementIndicator = new Point3d(xOffset, yOffset, zOffset);
			probeGeometry.FirstElementIndicator = firstElementIndicator;
		}

		private void UpdateReceiverFirstElementIndicator(ProbeGeometry probeGeometry)
		{
			var xOffset = (double)this._phasedArrayDualWedgeBuilder.OffsetBuilder.Primary.Value * MetersToMillimeters;
			var yOffset = (double)this._phasedArrayDualWedgeBuilder.OffsetBuilder.Tertiary.Value * MetersToMillimeters;
			// Kept in meters and subtracted before scaling, so the receiver point equals the
			// first-element point shifted by the separation along z.
			var zOffsetAdjust = (double)this._phasedArrayDualWedgeBuilder.TransducerSeparation.Value;

			var zOffset = (this._phasedArrayDualWedgeBuilder.Width.Value / 2 - this._phasedArrayDualWedgeBuilder.OffsetBuilder.Secondary.Value - zOffsetAdjust) * MetersToMillimeters;

			var receiverFirstElementIndicator = new Point3d(xOffset, yOffset, zOffset);
			probeGeometry.ReceiverFirstElementIndicator = receiverFirstElementIndicator;
		}

		private void UpdateSquintAngleIndicator(TransformationMatrix matrix, ProbeGeometry probeGeometry)
		{
			var squintAngleInRadians = this._phasedArrayDualWedgeBuilder.SquintAngle.Value * 2 * Math.PI / 360;

			var width2 = this._phasedArrayDualWedgeBuilder.Width.Value / 2;

			var zOffset = (width2 - this._phasedArrayDualWedgeBuilder.OffsetBuilder.Secondary.Value) * MetersToMillimeters;
			var xOffset = this._phasedArrayDualWedgeBuilder.OffsetBuilder.Primary.Value * MetersToMillimeters;

			// Equals three quarters of the primary offset, so the arm length xOffset − topZOffset
			// is a quarter of it. Example: primary 0.02 gives 20 mm, 15 mm and an arm of 5 mm.
			var topZOffset = this._phasedArrayDualWedgeBuilder.OffsetBuilder.Primary.Value - this._phasedArrayDualWedgeBuilder.OffsetBuilder.Primary.Value / 4;
			topZOffset *= MetersToMillimeters;

			// Continuing with squint 10° and zOffset 10 mm, moveAmount ≈ 15.08 and yOffset ≈ 9.13.
			// The second tilted point is about (10.15, 8.26), and the straight reference runs
			// along x from 20 to 10 at z = 0.
			var moveAmount = xOffset - (xOffset - topZOffset) * Math.Cos(squintAngleInRadians);
			var endXOffset = xOffset - (xOffset - topZOffset) * 2;
			var yOffset = zOffset - (xOffset - topZOffset) * Math.Sin(squintAngleInRadians);

			var yOffset2 = yOffset - (xOffset - topZOffset) * Math.Sin(squintAngleInRadians);
			var xOffset2 = moveAmount - (xOffset - topZOffset) * Math.Cos(squintAngleInRadians);

			var firstLine = new LineSegment3d(xOffset, 0, zOffset, moveAmount, 0, yOffset);
			firstLine.Transform(matrix);

			var secondLine = new LineSegment3d(xOffset, 0, 0, topZOffset, 0, 0);
			secondLine.Transform(matrix);

			var thirdLine = new LineSegment3d(moveAmount, 0, yOffset, xOffset2, 0, yOffset2);
			thirdLine.Transform(matrix);
			
			var fourthLine = new LineSegment3d(topZOffset, 0, 0, endXOffset, 0, 0);
			fourthLine.Transform(matrix);

			var squintIndicator = new List<IReadonlyLineSegment3d> { firstLine, secondLine, thirdLine, fourthLine };
			probeGeometry.SquintAngleIndicator = squintIndicator;
		}

		protected void UpdateAngleIndicator(ProbeGeometry probeGeometry, TransformationMatrix matrix)
		{
			var angleRad = AngleConversion.ConvertDegreesToRadians(this._phasedArrayDualWedgeBuilder.Angle.Value);
			var roofAngleRad = AngleConversion.ConvertDegreesToRadians(this._phasedArrayDualWedgeBuilder.RoofAngle.Value);

			var height = this._phasedArrayDualWedgeBuilder.Height.Value;
			var width = this._phasedArrayDualWedgeBuilder.Width.Value;
			var length = this._phasedArrayDualWedgeBuilder.Length.Value;

			var heightOfRoofPeak = 0.5 * width * Math.Tan(roofAngleRad);
			var lineEnd = length * Math.Tan(angleRad);

			var remainingOffset = height - lineEnd - heightOfRoofPeak;

			// Height of the wedge body below the roof peak; the indicator spans from
			// remainingOffset toward it.
			var heightOfWedge = height - heightOfRoofPeak;

			var firstHeight = remainingOffset;
			var thirdHeight = heightOfWedge;

			// The sloped segments rise by a sixth of (heightOfWedge − remainingOffset) over a
			// sixth of the length, so their slope equals tan of the wedge angle. Example: length
			// 0.04 puts x at −40, −33.3 and −26.7 mm, with heights of about 5.14, 8.99 and 12.84
			// mm.
			var secondHeight = (thirdHeight - firstHeight) / 6 + firstHeight;
			var fourthHeight = (thirdHeight - firstHeight) / 3 + firstHeight;

			// firstHeight stays fixed for the two horizontal reference segments, so each reference
			// segment pairs with one sloped segment.
			var xStart = -length;
			var firstQuarterX = xStart - xStart / 3;
			var secondQuarterX = xStart - xStart / 6;

			firstHeight *= MetersToMillimeters;
			secondHeight *= MetersToMillimeters;
			fourthHeight *= MetersToMillimeters;
			
			var xStartHeight = xStart * MetersToMillimeters;
			secondQuarterX *= MetersToMillimeters;
			firstQuarterX *= MetersToMillimeters;

			var firstLine = new LineSegment3d(xStartHeight, firstHeight, 0, secondQuarterX, secondHeight, 0);
			firstLine.Transform(matrix);

			var secondLine = new LineSegment3d(xStartHeight, firstHeight, 0, secondQuarterX, firstHeight, 0);
			secondLine.Transform(matrix);

			var thirdLine = new LineSegment3d(secondQuarterX, secondHeight, 0, firstQuarterX, fourthHeight, 0);
			thirdLine.Transform(matrix);

			var fourthLine = new LineSegment3d(secondQuarterX, firstHeight, 0, firstQuarterX, firstHeight, 0);
			fourthLine.Transform(matrix);

			var angleIndicator = new List<IReadonlyLineSegment3d> { firstLine, secondLine, thirdLine, fourthLine };
			probeGeometry.AngleIndicator = angleIndicator;
		}
		
		private void UpdateRoofAngleIndicator(TransformationMatrix matrix, ProbeGeometry probeGeometry)
		{
			// Degrees are converted to radians by hand here.
			var sweep = this._phasedArrayDualWedgeBuilder.RoofAngle.Value * 2 * Math.PI / 360;

			var height = this._phasedArrayDualWedgeBuilder.Height.Value * MetersToMillimeters;
			// Height of the roof peak at the wedge center, in millimeters.
			var heightOfSloping = (this._phasedArrayDualWedgeBuilder.Height.Value + Math.Tan(sweep) * this._phasedArrayDualWedgeBuilder.Width.Value / 2) * MetersToMillimeters;

			var zTranslation = this._phasedArrayDualWedgeBuilder.Width.Value * MetersToMillimeters / 2;
			// Marks a quarter-width arm from the wedge edge. Example: width 0.02, height 0.03 and
			// roof 10° give an edge point at z = 10 and a tilted point of about (y 30.87, z 5.08).
			// The peak is at about 31.76 on z = 0, so the tilted pair continues at the same roof
			// slope up to the peak.
			var x = zTranslation / 2;
			var y = height + x * Math.Sin(sweep);
			var z = zTranslation - x * Math.Cos(sweep);

			var firstLine = new LineSegment3d(0, height, zTranslation, 0, y, z);
			firstLine.Transform(matrix);

			var secondLine = new LineSegment3d(0, height, zTranslation, 0, height, x);
			secondLine.Transform(matrix);

			var thirdLine = new LineSegment3d(0, y, z, 0, heightOfSloping, 0);
			thirdLine.Transform(matrix);

			var fourthLine = new LineSegment3d(0, height, x, 0, height, 0);
			fourthLine.Transform(matrix);

			var roofIndicator = new List<IReadonlyLineSegment3d>();
			roofIndicator.Add(firstLine);
			roofIndicator.Add(secondLine);
			roofIndicator.Add(thirdLine);
			roofIndicator.Add(fourthLine);
			probeGeometry.RoofAngleIndicator = roofIndicator;
		}

		#endregion

		#endregion
	}
}
