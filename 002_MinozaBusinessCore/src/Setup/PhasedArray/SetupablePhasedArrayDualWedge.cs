/*
 * Converts a phased-array dual wedge to and from PhasedArrayDualWedgeSetup. UserDefinedIdentifier
 * maps to SerialNumber, WedgePart and ConfigurationType go through SetupEnumsConverter, and Offset
 * is handed to the phased-array wedge offset converter. Unlike the conventional converters, both
 * directions throw on null input.
 */
using System;

using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
	internal static class SetupablePhasedArrayDualWedge
	{
		/// <summary>
		/// Also throws when the wedge's Offset is null, since the offset converter rejects null on
		/// extraction.
		/// </summary>
		public static PhasedArrayDualWedgeSetup ExtractSetup(IPhasedArrayDualWedge phasedArrayDualWedge)
		{
			if (phasedArrayDualWedge == null)
				throw new ArgumentNullException("phasedArrayDualWedge");

            var phasedArrayDualWedgeSetup = new PhasedArrayDualWedgeSetup
			{
				Model = phasedArrayDualWedge.Model,
				Serie = phasedArrayDualWedge.Serie,
				SerialNumber = phasedArrayDualWedge.UserDefinedIdentifier,
				Damping = phasedArrayDualWedge.Damping,
				Angle = phasedArrayDualWedge.Angle,
				RoofAngle = phasedArrayDualWedge.RoofAngle,
				SquintAngle = phasedArrayDualWedge.SquintAngle,
				Height = phasedArrayDualWedge.Height,
				Length = phasedArrayDualWedge.Length,
				Width = phasedArrayDualWedge.Width,
                PartDiameter = phasedArrayDualWedge.PartDiameter,
                WedgePart = SetupEnumsConverter.Convert(phasedArrayDualWedge.WedgePart),
			    TransducerSeparation = phasedArrayDualWedge.TransducerSeparation,
				Velocity = phasedArrayDualWedge.Velocity,
				ConfigurationType = SetupEnumsConverter.Convert(phasedArrayDualWedge.ConfigurationType),
				Offset = SetupablePhasedArrayWedgeOffset.ExtractSetup(phasedArrayDualWedge.Offset),
			};

		    return phasedArrayDualWedgeSetup;
		}
		/// <summary>
		/// ValidateSetup runs first, so a missing Model, Serie or Offset is reported under its own
		/// parameter name before any field is copied.
		/// </summary>
		public static PhasedArrayDualWedge CreateFromSetup(PhasedArrayDualWedgeSetup newSetup)
		{
			ValidateSetup(newSetup);

			var phasedArrayDualWedge = new PhasedArrayDualWedge
			{
				Model = newSetup.Model,
				Serie = newSetup.Serie,
				UserDefinedIdentifier = newSetup.SerialNumber,
				Damping = newSetup.Damping,
				Angle = newSetup.Angle,
				RoofAngle = newSetup.RoofAngle,
				SquintAngle = newSetup.SquintAngle,
				Height = newSetup.Height,
				Length = newSetup.Length,
				Width = newSetup.Width,
				TransducerSeparation = newSetup.TransducerSeparation,
				Velocity=newSetup.Model == "Contact" ? 25d : newSetup.Velocity,
				ConfigurationType = SetupEnumsConverter.Convert(newSetup.ConfigurationType),
				Offset = SetupablePhasedArrayWedgeOffset.CreateFromSetup(newSetup.Offset),
                WedgePart = SetupEnumsConverter.Convert(newSetup.WedgePart),
                PartDiameter = newSetup.PartDiameter

			};
		    return phasedArrayDualWedge;
		}

        /// <summary>
        /// Checks the setup and the three references this converter needs, and the exception's
        /// parameter name tells which one was null. Other fields, including the numeric ones, are
        /// not checked.
        /// </summary>
        private static void ValidateSetup(PhasedArrayDualWedgeSetup setup)
        {
            if (setup == null)
                throw new ArgumentNullException("setup");
            if (setup.Model == null)
                throw new ArgumentNullException("Model");
            if (setup.Serie == null)
                throw new ArgumentNullException("Serie");
            if (setup.Offset == null)
                throw new ArgumentNullException("Offset");
        }

    }
}
