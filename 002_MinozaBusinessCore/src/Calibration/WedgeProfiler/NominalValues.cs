/*
 * Copies wedge, probe and specimen nominal values into read-only fields for the wedge profiler
 * calculations. SpecimenRadius is set only for axial specimens, so callers choose between curved
 * and flat geometry by checking it for null.
 */
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore.Calibration.WedgeProfiler
{
	internal class NominalValues
	{
		public readonly double NominalAngleValue;
		public readonly double NominalFirstElementHeightValue;
		public readonly double NominalHeight;
		public readonly double NominalLength;
		public readonly double NominalPrimaryOffset;
		public readonly double NominalPocketDepth;
		public readonly double ElementQuantity;
		public readonly double ElementPitch;
		public readonly double Velocity;
		public readonly double WedgeLength;
		public readonly double? SpecimenRadius;

		public NominalValues(IPhasedArrayProbe probe, ISpecimen specimen)
		{
			// The wedge must be an IPhasedArraySingleWedge; any other wedge makes the as cast give
			// null, and the next line throws.
			var wedge = probe.Wedge as IPhasedArraySingleWedge;
			NominalAngleValue = wedge.NominalAngle;
			NominalFirstElementHeightValue = wedge.NominalTertiaryOffset;
			NominalHeight = wedge.NominalHeight;
			NominalLength = wedge.NominalLength;
			NominalPrimaryOffset = wedge.Offset.Primary;
			NominalPocketDepth = wedge.PocketDepth;
			WedgeLength = wedge.Length;
			Velocity = wedge.Velocity;
			ElementQuantity = probe.Pulser.PrimaryAxis.ElementQuantity;
			ElementPitch = probe.Pulser.PrimaryAxis.ElementPitch;
			if (specimen.IsAxial())
			{
				// The outer radius is divided by 1000; non-axial specimens leave SpecimenRadius
				// null.
				SpecimenRadius = specimen.GetOuterRadius()/1000.0;
			}
		}
	}
}
