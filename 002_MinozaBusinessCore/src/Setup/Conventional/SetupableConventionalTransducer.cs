/*
 * Converts a conventional transducer to and from its setup form. Model becomes ModelName and
 * UserDefinedIdentifier becomes SerialNumber. The rectangular and round elements go to their own
 * converters, which pass null through.
 */
using Minoza.BusinessCore.Setup.Conventional;
using System;
using Minoza.BusinessCore.Conventional;

namespace Minoza.BusinessCore.Setup.Conventional
{
	internal static class SetupableConventionalTransducer
	{
		/// <summary>
		/// Returns null for a null transducer. Frequency is taken from InspectionFrequency, and
		/// ProbeFrequency is not stored in the setup.
		/// </summary>
		public static ConventionalTransducerSetup ExtractSetup(IConventionalTransducer conventionalTransducer)
		{
			if (conventionalTransducer == null)
			{
				return null;
			}
			ConventionalTransducerSetup conventionalTransducerSetup = new ConventionalTransducerSetup();
			conventionalTransducerSetup.ModelName=conventionalTransducer.Model;
			conventionalTransducerSetup.Serie=conventionalTransducer.Serie;
			conventionalTransducerSetup.SerialNumber=conventionalTransducer.UserDefinedIdentifier;
			conventionalTransducerSetup.Frequency=conventionalTransducer.InspectionFrequency;
			conventionalTransducerSetup.RectangularElement=SetupableConventionalRectangularElement.ExtractSetup(conventionalTransducer.RectangularElement);
			conventionalTransducerSetup.RoundElement=SetupableConventionalRoundElement.ExtractSetup(conventionalTransducer.RoundElement);
			return conventionalTransducerSetup;
		}
		/// <summary>
		/// The single setup Frequency is written to both InspectionFrequency and ProbeFrequency. A
		/// transducer whose two frequencies differed therefore comes back with both equal to its
		/// inspection frequency.
		/// </summary>
		public static ConventionalTransducer CreateFromSetup(ConventionalTransducerSetup newSetup)
		{
			if (newSetup == null)
			{
				throw new ArgumentNullException("newSetup");
			}
			return new ConventionalTransducer
			{
				Model = newSetup.ModelName,
				Serie = newSetup.Serie,
				UserDefinedIdentifier = newSetup.SerialNumber,
				InspectionFrequency = newSetup.Frequency,
				ProbeFrequency = newSetup.Frequency,
				RectangularElement = SetupableConventionalRectangularElement.CreateFromSetup(newSetup.RectangularElement),
				RoundElement = SetupableConventionalRoundElement.CreateFromSetup(newSetup.RoundElement)
			};
		}
	}
}
