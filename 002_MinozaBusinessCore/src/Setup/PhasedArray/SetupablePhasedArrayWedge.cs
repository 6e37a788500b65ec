/*
 * Converts a single phased-array wedge to and from PhasedArrayWedgeSetup, handing Offset and
 * CalibrationProfile to their own converters. Extraction needs both sub-objects, since both of
 * those converters throw on null. Creation needs an Offset but replaces a missing calibration
 * profile with a default one.
 */
using System;

using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
	internal static class SetupablePhasedArrayWedge
	{
		public static PhasedArrayWedgeSetup ExtractSetup(IPhasedArraySingleWedge phasedArrayWedge)
		{
			if (phasedArrayWedge == null)
				throw new ArgumentNullException("phasedArrayWedge");
			
            var phasedArrayWedgeSetup = new PhasedArrayWedgeSetup
			{
				Model = phasedArrayWedge.Model,
				Serie = phasedArrayWedge.Serie,
				SerialNumber = phasedArrayWedge.UserDefinedIdentifier,
				Angle = phasedArrayWedge.Angle,
				Height = phasedArrayWedge.Height,
				Length = phasedArrayWedge.Length,
				Width = phasedArrayWedge.Width,
                PocketDepth = phasedArrayWedge.PocketDepth,
				Velocity = phasedArrayWedge.Velocity,
				Offset = SetupablePhasedArrayWedgeOffset.ExtractSetup(phasedArrayWedge.Offset),
				CalibrationProfile=SetupablePhasedArrayWedgeCalibrationProfile.ExtractSetup(phasedArrayWedge.CalibrationProfile),

			};
		    return phasedArrayWedgeSetup;
		}
		/// <summary>
		/// ValidateSetup checks setup, Model, Serie and Offset before copying. As in the dual wedge
		/// converter, a Model equal to "Contact" forces Velocity to 25 and ignores the setup's
		/// velocity.
		/// </summary>
		public static PhasedArrayWedge CreateFromSetup(PhasedArrayWedgeSetup newSetup)
		{
		    ValidateSetup(newSetup);

			var phasedArrayWedge = new PhasedArrayWedge
			{
				Model = newSetup.Model,
				Serie = newSetup.Serie,
				UserDefinedIdentifier = newSetup.SerialNumber,
				Angle = newSetup.Angle,
				Height = newSetup.Height,
				Length = newSetup.Length,
				Width = newSetup.Width,
                PocketDepth = newSetup.PocketDepth,
                Velocity=newSetup.Model== "Contact"? 25d:newSetup.Velocity,
                
				Offset = SetupablePhasedArrayWedgeOffset.CreateFromSetup(newSetup.Offset),
				CalibrationProfile = SetupablePhasedArrayWedgeCalibrationProfile.CreateFromSetup(newSetup.CalibrationProfile),
			};
		    return phasedArrayWedge;
		}

        /// <summary>
        /// Each failure names the missing member. CalibrationProfile is not checked, since its
        /// converter builds a default profile from null.
        /// </summary>
        private static void ValidateSetup(PhasedArrayWedgeSetup setup)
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
