/*
 * Holds the beam angle and primary offset for a conventional (single-element) probe and keeps both
 * inside fixed ranges. Each setter clips the new value, stores it and then asks the shared
 * IEditableConventionalUpdater to rebuild the conventional formation. The base class receives a
 * zero secondary offset, a 0.000001 scan-offset precision and a non-editable scan offset.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;
using Minoza.Model.UltrasoundTechnology.MultiElement;

namespace Minoza.BusinessCore.FocalLaws
{
	internal class BeamPositioningConventional : BeamPositioningBase
	{
		private const double AnglePrecision = 0.01;

		private double _refractedAngle;

		private double _primaryOffset;

		private readonly IEditableConventionalUpdater _editableConventionalUpdater;

		private const double RefractedAngleMin = 0.0;

		private const double RefractedAngleMax = 89.0;

		public const double ReferencePointMin = -99999999999999.0;

		public const double ReferencePointMax = 0.0;

		public override double RefractedAngle
		{
			get { return _refractedAngle; }
			set
			{
				// Out-of-range input is pulled to the nearest bound, so -5 becomes 0 and 95
				// becomes 89, before rounding to the 0.01 resolution.
				double clippedAngle = Clipping.Clip(value, RefractedAngleMin, RefractedAngleMax);
				_refractedAngle = Rounding.RoundToResolutionLikeMXU42(clippedAngle, AnglePrecision);
				// The formation is rebuilt before the change event is raised, so handlers already
				// see the updated formation.
				_editableConventionalUpdater.UpdateConventionalFormation();
				RaiseRefractedAngleChanged();
			}
		}

		public override double BeamPrimaryOffset
		{
			get { return _primaryOffset; }
			set
			{
				// Only zero or negative offsets are kept; any positive value is clipped to 0.
				_primaryOffset = Clipping.Clip(value, ReferencePointMin, ReferencePointMax);
				_editableConventionalUpdater.UpdateConventionalFormation();
			}
		}

		public BeamPositioningConventional(IProbePositioning probePositioning, double beamRefractedAngle,
			double beamSkewAngle, double conventionalWedgeReferencePointInMeter,
			ISetupChangedEventRaiser setupChangedEventRaiser, IEditableConventionalUpdater editableConventionalUpdater)
			: base(probePositioning, 0,
				   beamRefractedAngle, beamSkewAngle, AnglePrecision, 0.000001, false, setupChangedEventRaiser)
		{
			// The constructor rounds the angle and stores the offset as given, without clipping
			// either.
			_refractedAngle = Rounding.RoundToResolutionLikeMXU42(beamRefractedAngle, AnglePrecision);
			_editableConventionalUpdater = editableConventionalUpdater;
			_primaryOffset = conventionalWedgeReferencePointInMeter;
		}
	}
}
