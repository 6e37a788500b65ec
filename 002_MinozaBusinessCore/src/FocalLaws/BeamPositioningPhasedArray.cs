/*
 * Holds the beam angle and primary offset for a phased-array beam, fixed when the object is built.
 * Both setters ignore assignments, so later changes come only from creating a new instance.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
	internal class BeamPositioningPhasedArray : BeamPositioningBase
	{
		private readonly double _refractedAngle;
		public override double RefractedAngle
		{
			get { return _refractedAngle; }
			set
			{
			}
		}

		private readonly double _primaryOffset;
		public override double BeamPrimaryOffset
		{
			get { return _primaryOffset; }
			set {/*Not allowed*/}
		}

		public BeamPositioningPhasedArray(DeviceCapabilities capabilities, IProbePositioning probePositioning,
			double primaryOffset, double secondaryOffset, double beamRefractedAngle, double beamSkewAngle,
			double scanOffsetPrecision, bool isScanOffsetEditable, ISetupChangedEventRaiser setupChangedEventRaiser) :
			base(probePositioning, secondaryOffset,
				 beamRefractedAngle, beamSkewAngle, capabilities.RefractedAngleResolution, scanOffsetPrecision, isScanOffsetEditable, setupChangedEventRaiser)
		{
			// The angle is rounded to the device's refracted-angle resolution, the same resolution
			// the base class receives; the primary offset is kept as given.
			_refractedAngle = Rounding.RoundToResolutionLikeMXU42(beamRefractedAngle, capabilities.RefractedAngleResolution);
			_primaryOffset = primaryOffset;
		}
	}
}
