/*
 * Copies Diameter between a round transducer element and its setup form. Both directions return
 * null for null input, so a transducer without a round element keeps that slot empty.
 */
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Conventional;

namespace Minoza.BusinessCore.Setup.Conventional
{
	internal static class SetupableConventionalRoundElement
	{
		public static ConventionalRoundElementSetup ExtractSetup(IConventionalRoundElement conventionalRoundElement)
		{
			if (conventionalRoundElement == null)
			{
				return null;
			}
			ConventionalRoundElementSetup conventionalRoundElementSetup = new ConventionalRoundElementSetup();
			conventionalRoundElementSetup.Diameter = conventionalRoundElement.Diameter;
			return conventionalRoundElementSetup;
		}
		public static ConventionalRoundElement CreateFromSetup(ConventionalRoundElementSetup newSetup)
		{
			if (newSetup == null)
			{
				return null;
			}
			return new ConventionalRoundElement
			{
				Diameter = newSetup.Diameter
			};
		}
	}
}
