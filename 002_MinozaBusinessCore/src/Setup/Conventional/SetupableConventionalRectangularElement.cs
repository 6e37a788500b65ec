/*
 * Copies Length and Width between a rectangular transducer element and its setup form. Both
 * directions return null for null input instead of throwing, so a transducer without a rectangular
 * element comes back with that slot still null.
 */
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Conventional;

namespace Minoza.BusinessCore.Setup.Conventional
{
	internal static class SetupableConventionalRectangularElement
	{
		public static ConventionalRectangularElementSetup ExtractSetup(IConventionalRectangularElement conventionalRectangularElement)
		{
			if (conventionalRectangularElement == null)
			{
				return null;
			}
			ConventionalRectangularElementSetup conventionalRectangularElementSetup = new ConventionalRectangularElementSetup();
			conventionalRectangularElementSetup.Length = conventionalRectangularElement.Length;
			conventionalRectangularElementSetup.Width = conventionalRectangularElement.Width;
			return conventionalRectangularElementSetup;
		}
		public static ConventionalRectangularElement CreateFromSetup(ConventionalRectangularElementSetup newSetup)
		{
			if (newSetup == null)
			{
				return null;
			}
			return new ConventionalRectangularElement
			{
				Length = newSetup.Length,
				Width = newSetup.Width
			};
		}
	}
}
