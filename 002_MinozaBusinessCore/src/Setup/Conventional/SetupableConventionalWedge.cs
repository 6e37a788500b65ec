/*
 * Maps a conventional wedge to and from ConventionalWedgeSetup field by field. WaveType is
 * converted through SetupEnumsConverter and Offset is handed to the wedge offset converter. Model
 * and UserDefinedIdentifier appear in the setup as ModelName and SerialNumber.
 */
using Minoza.BusinessCore.Setup.Conventional;
using System;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Setup.Conventional
{
	internal static class SetupableConventionalWedge
	{
		/// <summary>
		/// Returns null for a null wedge. A wedge with a null Offset yields a setup whose Offset is
		/// null, because the offset converter passes null through on extraction.
		/// </summary>
		public static ConventionalWedgeSetup ExtractSetup(IConventionalWedge conventionalWedge)
		{
			if (conventionalWedge == null)
			{
				return null;
			}
			ConventionalWedgeSetup conventionalWedgeSettings = new ConventionalWedgeSetup();
			conventionalWedgeSettings.ModelName=conventionalWedge.Model;
			conventionalWedgeSettings.Serie=conventionalWedge.Serie;
			conventionalWedgeSettings.SerialNumber=conventionalWedge.UserDefinedIdentifier;
			conventionalWedgeSettings.Angle=conventionalWedge.Angle;
			conventionalWedgeSettings.Delay=conventionalWedge.Delay;
			conventionalWedgeSettings.Length=conventionalWedge.Length;
			conventionalWedgeSettings.Width=conventionalWedge.Width;
			conventionalWedgeSettings.Height=conventionalWedge.Height;
			conventionalWedgeSettings.WaveType=SetupEnumsConverter.Convert(conventionalWedge.WaveType);
			conventionalWedgeSettings.Velocity=conventionalWedge.Velocity;
			conventionalWedgeSettings.Inset=conventionalWedge.Inset;
			conventionalWedgeSettings.WedgeAngle=conventionalWedge.WedgeAngle;
			conventionalWedgeSettings.Offset=SetupableConventionalWedgeOffset.ExtractSetup(conventionalWedge.Offset);
			return conventionalWedgeSettings;
		}

		/// <summary>
		/// Throws on a null setup. It also throws through the offset converter when Offset is null,
		/// since that converter rejects null on creation. A setup extracted from a wedge without an
		/// offset therefore cannot be turned back into a wedge.
		/// </summary>
		public static ConventionalWedge CreateFromSetup(ConventionalWedgeSetup newSetup)
		{
			if (newSetup == null)
			{
				throw new ArgumentNullException("newSetup");
			}
		    
			return new ConventionalWedge
			{
				Model = newSetup.ModelName,
				Serie = newSetup.Serie,
				UserDefinedIdentifier = newSetup.SerialNumber,
				Angle = newSetup.Angle,
				Delay = newSetup.Delay,
				Length = newSetup.Length,
				Width = newSetup.Width,
				Height = newSetup.Height,
				WaveType = SetupEnumsConverter.Convert(newSetup.WaveType),
				Velocity = newSetup.Velocity,
				Inset = newSetup.Inset,
                WedgeAngle = newSetup.WedgeAngle,
                Offset = SetupableConventionalWedgeOffset.CreateFromSetup(newSetup.Offset)
			};
		}
	}
}
