/*
 * Copies the Primary, Secondary and Tertiary values between a conventional wedge offset and its
 * setup form. The two directions treat null differently: extraction returns null, while creation
 * throws ArgumentNullException, which makes Offset mandatory when building a ConventionalWedge.
 */
using Minoza.BusinessCore.Setup.Conventional;
using System;
using Minoza.BusinessCore.Conventional;

namespace Minoza.BusinessCore.Setup.Conventional
{
	internal static class SetupableConventionalWedgeOffset
	{
		public static ConventionalWedgeOffsetSetup ExtractSetup(IConventionalWedgeOffset conventionalWedgeOffset)
		{
			if (conventionalWedgeOffset == null)
			{
				return null;
			}
			ConventionalWedgeOffsetSetup conventionalWedgeOffsetSettings = new ConventionalWedgeOffsetSetup();
			conventionalWedgeOffsetSettings.Primary=conventionalWedgeOffset.Primary;
			conventionalWedgeOffsetSettings.Secondary=conventionalWedgeOffset.Secondary;
			conventionalWedgeOffsetSettings.Tertiary=conventionalWedgeOffset.Tertiary;
			return conventionalWedgeOffsetSettings;
		}
		public static ConventionalWedgeOffset CreateFromSetup(ConventionalWedgeOffsetSetup newSetup)
		{
			if (newSetup == null)
			{
                throw new ArgumentNullException("newSetup");
			}
			return new ConventionalWedgeOffset
			{
				Primary = newSetup.Primary,
				Secondary = newSetup.Secondary,
				Tertiary = newSetup.Tertiary
			};
		}
	}
}
