/*
 * Copies a phased-array axis layout to and from its setup form, converting Type through
 * SetupEnumsConverter. Null passes through as null in both directions, which lets a transducer
 * have no secondary axis.
 */
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Probe;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
	internal static class SetupablePhasedArrayAxisLayout
	{
		public static PhasedArrayAxisLayoutSetup ExtractSetup(IPhasedArrayAxisLayout phasedArrayAxisLayout)
		{
            if (phasedArrayAxisLayout == null)
				return null;

			return new PhasedArrayAxisLayoutSetup
			{
				Type = SetupEnumsConverter.Convert(phasedArrayAxisLayout.Type),
				CasingLength = phasedArrayAxisLayout.CasingLength,
				ElementGap = phasedArrayAxisLayout.ElementGap,
				ElementLength = phasedArrayAxisLayout.ElementLength,
				ElementQuantity = phasedArrayAxisLayout.ElementQuantity,
				ReferencePoint = phasedArrayAxisLayout.ReferencePoint,
			};
		}
		/// <summary>
		/// WiringDirection is not part of the setup, so extraction drops it and the caller supplies
		/// it here. The transducer converter derives it from the element numbering.
		/// </summary>
		public static PhasedArrayAxisLayout CreateFromSetup(PhasedArrayAxisLayoutSetup newSetup, WiringDirection wiringDirection)
		{
			if (newSetup == null)
				return null;

			return new PhasedArrayAxisLayout
			{
				Type=SetupEnumsConverter.Convert(newSetup.Type),
				CasingLength=newSetup.CasingLength,
				ElementGap=newSetup.ElementGap,
				ElementLength=newSetup.ElementLength,
				ElementQuantity=newSetup.ElementQuantity,
				ReferencePoint=newSetup.ReferencePoint,
				WiringDirection = wiringDirection,
			};
		}
	}
}
