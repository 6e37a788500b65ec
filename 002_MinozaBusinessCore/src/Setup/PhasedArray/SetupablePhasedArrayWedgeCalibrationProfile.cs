/*
 * Copies the calibration profile values (IsProfiled, nominal wedge angle, nominal tertiary offset,
 * nominal height, nominal length and wedge diameter) between a phased-array wedge profile and its
 * setup form.
 */
using System;

using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.PhasedArray;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
	internal static class SetupablePhasedArrayWedgeCalibrationProfile
	{
		/// <summary>
		/// Throws on null, so every wedge passed to extraction must carry a profile.
		/// </summary>
		public static PhasedArrayWedgeCalibrationProfileSetup ExtractSetup(IPhasedArrayWedgeCalibrationProfile calibrationProfile)
		{
            if (calibrationProfile == null)
                throw new ArgumentNullException("calibrationProfile");

			return new PhasedArrayWedgeCalibrationProfileSetup()
			{
                IsProfiled = calibrationProfile.IsProfiled,
				NominalWedgeAngle = calibrationProfile.NominalWedgeAngle,
				NominalTertiaryOffset = calibrationProfile.NominalTertiaryOffset,
				NominalHeight = calibrationProfile.NominalHeight,
				NominalLength = calibrationProfile.NominalLength,
				WedgeDiameter = calibrationProfile.WedgeDiameter
			};
		}
		/// <summary>
		/// A null setup yields a default-constructed profile instead of null. A wedge built from a
		/// setup without a profile therefore still gets a non-null CalibrationProfile.
		/// </summary>
		public static PhasedArrayWedgeCalibrationProfile CreateFromSetup(PhasedArrayWedgeCalibrationProfileSetup calibrationProfileSetup)
		{
			if (calibrationProfileSetup == null)
				return new PhasedArrayWedgeCalibrationProfile();

			return new PhasedArrayWedgeCalibrationProfile
			{
                IsProfiled = calibrationProfileSetup.IsProfiled,
				NominalWedgeAngle = calibrationProfileSetup.NominalWedgeAngle,
				NominalTertiaryOffset = calibrationProfileSetup.NominalTertiaryOffset,
				NominalHeight = calibrationProfileSetup.NominalHeight,
				NominalLength = calibrationProfileSetup.NominalLength,
				WedgeDiameter = calibrationProfileSetup.WedgeDiameter
			};
		}
	}
}
