/*
 * Converts between a ConventionalProbe and its ConventionalProbeSetup form. The pulser and wedge
 * are handed to the transducer and wedge converters, and the configuration type is mapped through
 * SetupEnumsConverter. Extraction accepts a null probe and returns null, while creation rejects a
 * null setup.
 */
using Minoza.BusinessCore.Setup.Conventional;
using System;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Setup.Conventional
{
	internal static class SetupableConventionalProbe
	{
		public static ConventionalProbeSetup ExtractSetup(ConventionalProbe conventionalProbe)
		{
			if (conventionalProbe == null)
			{
				return null;
			}
			ConventionalProbeSetup conventionalProbeSettings = new ConventionalProbeSetup();
			conventionalProbeSettings.Pulser=SetupableConventionalTransducer.ExtractSetup(conventionalProbe.Pulser);
			conventionalProbeSettings.Wedge=SetupableConventionalWedge.ExtractSetup(conventionalProbe.Wedge);
			conventionalProbeSettings.ProbeConfigurationType=SetupEnumsConverter.Convert(conventionalProbe.ProbeConfigurationType);
			conventionalProbeSettings.IsIntegratedWedge=conventionalProbe.IsIntegratedWedge;
			return conventionalProbeSettings;
		}

		/// <summary>
		/// A setup whose Pulser or Wedge is null also fails here, because both nested
		/// CreateFromSetup calls throw ArgumentNullException on null.
		/// </summary>
		public static ConventionalProbe CreateFromSetup(ConventionalProbeSetup newSetup)
		{
			if (newSetup == null)
			{
				throw new ArgumentNullException("newSetup");
			}
			return new ConventionalProbe
			{
				Pulser = SetupableConventionalTransducer.CreateFromSetup(newSetup.Pulser),
				Wedge = SetupableConventionalWedge.CreateFromSetup(newSetup.Wedge),
				ProbeConfigurationType = SetupEnumsConverter.Convert(newSetup.ProbeConfigurationType),
				IsIntegratedWedge = newSetup.IsIntegratedWedge
			};
		}
	}
}
