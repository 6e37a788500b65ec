/*
 * Copies the Primary, Secondary and Tertiary values between a phased-array wedge offset and its
 * setup form. Both directions throw ArgumentNullException on null, which is why single and dual
 * wedges both require an Offset.
 */
using System;

using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.PhasedArray;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
	internal static class SetupablePhasedArrayWedgeOffset
	{
		public static PhasedArrayWedgeOffsetSetup ExtractSetup(IPhasedArrayWedgeOffset phasedArrayWedgeOffset)
		{
			if (phasedArrayWedgeOffset == null)
			{
				throw new ArgumentNullException("phasedArrayWedgeOffset");
			}
			return new PhasedArrayWedgeOffsetSetup
			{
				Primary = phasedArrayWedgeOffset.Primary,
				Secondary = phasedArrayWedgeOffset.Secondary,
				Tertiary = phasedArrayWedgeOffset.Tertiary
			};
		}
		public static PhasedArrayWedgeOffset CreateFromSetup(PhasedArrayWedgeOffsetSetup newSetup)
		{
			if (newSetup == null)
			{
				throw new ArgumentNullException("newSetup");
			}
			return new PhasedArrayWedgeOffset
			{
				Primary = newSetup.Primary,
				Secondary = newSetup.Secondary,
				Tertiary = newSetup.Tertiary
			};
		}
	}
}
