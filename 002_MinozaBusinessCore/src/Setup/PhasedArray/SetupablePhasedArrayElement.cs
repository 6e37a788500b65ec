/*
 * Copies Enabled, Number, PrimaryIndex and SecondaryIndex between a phased-array element and its
 * setup form. Both directions throw ArgumentNullException on null, so a null entry in a
 * transducer's element list makes the whole transducer conversion fail.
 */
using System;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Utils;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
	internal static class SetupablePhasedArrayElement
	{
		public static PhasedArrayElementSetup ExtractSetup(IPhasedArrayElement phasedArrayElement)
		{
			if (phasedArrayElement == null)
			{
				throw new ArgumentNullException("phasedArrayElement");
			}

			return new PhasedArrayElementSetup
			{
				Enabled = phasedArrayElement.Enabled,
				Number = phasedArrayElement.Number,
                PrimaryIndex = phasedArrayElement.PrimaryIndex,
                SecondaryIndex = phasedArrayElement.SecondaryIndex
			};
		}
		public static PhasedArrayElement CreateFromSetup(PhasedArrayElementSetup newSetup)
		{
			if (newSetup == null)
			{
				throw new ArgumentNullException("newSetup");
			}
			return new PhasedArrayElement
			{
				Enabled = newSetup.Enabled,
				Number = newSetup.Number,
                PrimaryIndex = newSetup.PrimaryIndex,
                SecondaryIndex = newSetup.SecondaryIndex
			};
		}
	}
}
