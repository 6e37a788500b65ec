/*
 * Translates focal-law descriptions between the delay-calculator types and the HFocal calculator
 * types in both directions, and keeps a small table of wedge materials looked up by longitudinal
 * sound velocity. Conversion walks each law, building a new law, a new emitter/receiver pair per
 * element and a new position, copying fields one by one in list order; only the law delay is
 * renamed, BeamDelay on one side and Delay on the other. A velocity matching no material falls
 * back to the water entry.
 */
using System.Collections.Generic;
using DelayCalculatorCLI;
using LawInformation = HFocalLawCalculatorCLI.FocalLawCalculator.LawInformation;
using Elements = HFocalLawCalculatorCLI.FocalLawCalculator.Elements;
using ElementInformations = HFocalLawCalculatorCLI.FocalLawCalculator.ElementInformations;
using LawPosition = HFocalLawCalculatorCLI.FocalLawCalculator.LawPosition;

namespace Minoza.BusinessCore.DelayCalculator.Converters
{
	/// <summary>
	/// Static catalogue of wedge materials with their acoustic constants and the velocity tolerance
	/// used to recognise each one.
	/// </summary>
	internal static class WedgeClasses
	{
		/// <summary>
		/// One material entry; the epsilon sets how far, in m/s, a given longitudinal velocity may
		/// lie from this entry's velocity and still count as this material.
		/// </summary>
		internal class WedgeClassInfo
		{
			// Attributes
			internal double Density;
			internal double LongitudinalVelocity;
			internal double TransverseVelocity;
			internal double LongitudinalAttenuationCoeff;
			internal double TransverseAttenuationCoeff;
			internal double LongitudinalVelocityEquivalentClassEpsilon;

			// Methods
			internal bool IsEquivalentClass(double longitudinalVelocity)
			{
				// Only longitudinal velocity decides the match; density and attenuation play no
				// part. E.g. 2400 m/s is 70 m/s from rexolite's 2330, within its epsilon of 250.
				return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(longitudinalVelocity, LongitudinalVelocity, LongitudinalVelocityEquivalentClassEpsilon);
			}
		}

		// Constants
		public const double WaterDensity = 1; // g/cm^3
		/// <summary>
		/// Water carries no transverse wave, hence the zero transverse velocity.
		/// </summary>
		public const double WaterTransverseSoundVelocity = 0; // m/s
		public const double WaterLongitudinalSoundVelocity = 1480; // m/s
		public const double WaterLongitudinalAttenuationCoefficient = 0.01; // dB/mm
		public const double RexoliteDensity = 1.05; // g/cm^3
		public const double RexoliteTransverseSoundVelocity = 1160; // m/s
		public const double RexoliteLongitudinalSoundVelocity = 2330; // m/s
		public const double RexoliteLongitudinalAttenuationCoefficient = 0.4; // dB/mm
		public const double AqualeneDensity = 0.92;// g/cm^3
		public const double AqualeneTransverseSoundVelocity = 800; // m/s
		public const double AqualeneLongitudinalSoundVelocity = 1615; // m/s
		public const double AqualeneLongitudinalAttenuationCoefficient = 0.6; // dB/mm
		public const double PolyurethaneDensity = 1.1; // g/cm^3
		public const double PolyurethaneTransverseSoundVelocity = 670;// m/s
		public const double PolyurethaneLongitudinalSoundVelocity = 1220; // m/s
		public const double PolyurethaneLongitudinalAttenuationCoefficient = 11; // dB/mm
		public const double DefaultTransverseAttenuationCoefficient = 0; // dB/mm

		// Attributes
		private static readonly WedgeClassInfo[] _wedgeClassInfo = CreateWedgeClassInfo();
		/// <summary>
		/// Must stay declared after _wedgeClassInfo: static initializers run in textual order and
		/// DefaultWedgeClassInfo iterates that array, so swapping them would loop over a null array
		/// and the type would fail to initialize.
		/// </summary>
		private static readonly WedgeClassInfo _defaultWedgeClassInfo = DefaultWedgeClassInfo();

		// Methods
		internal static WedgeClassInfo GetEquivalentWedgeClassInfo(double longitudinalVelocity)
		{
			// Entries are tried in array order and the first match wins; with the current epsilons
			// the rexolite, water, aqualene and polyurethane windows do not overlap, so order does
			// not change the result.
			foreach (WedgeClassInfo wedge in _wedgeClassInfo)
			{
				if (wedge.IsEquivalentClass(longitudinalVelocity))
				{
					return wedge;
				}
			}

			// Unmatched velocities fall back to water, e.g. 1700 m/s is 85 m/s from aqualene
			// (epsilon 50) and farther from the rest, so water is returned.
			return _defaultWedgeClassInfo;
		}

		/// <summary>
		/// Builds the four entries; each takes the shared zero transverse attenuation, and epsilons
		/// vary by material: 250 for rexolite, 50 for water and aqualene, 200 for polyurethane.
		/// </summary>
		private static WedgeClassInfo[] CreateWedgeClassInfo()
		{
			WedgeClassInfo info_Rexolite = new WedgeClassInfo
			{
				LongitudinalVelocity = WedgeClasses.RexoliteLongitudinalSoundVelocity, // m/s
				TransverseVelocity = WedgeClasses.RexoliteTransverseSoundVelocity, // m/s
				LongitudinalAttenuationCoeff = WedgeClasses.RexoliteLongitudinalAttenuationCoefficient, // dB/mm
				TransverseAttenuationCoeff = DefaultTransverseAttenuationCoefficient, // dB/mm
				Density = WedgeClasses.RexoliteDensity, // g/cm^3
				LongitudinalVelocityEquivalentClassEpsilon = 250, // m/s
			};

			WedgeClassInfo info_Water = new WedgeClassInfo
			{
				LongitudinalVelocity = WedgeClasses.WaterLongitudinalSoundVelocity, // m/s
				TransverseVelocity = WedgeClasses.WaterTransverseSoundVelocity, // m/s
				LongitudinalAttenuationCoeff = WedgeClasses.WaterLongitudinalAttenuationCoefficient, // dB/mm
				TransverseAttenuationCoeff = DefaultTransverseAttenuationCoefficient, // dB/mm
				Density = WedgeClasses.WaterDensity, // g/cm^3
				LongitudinalVelocityEquivalentClassEpsilon = 50, // m/s
			};

			WedgeClassInfo info_Aqualene = new WedgeClassInfo
			{
				LongitudinalVelocity = WedgeClasses.AqualeneLongitudinalSoundVelocity, // m/s
				TransverseVelocity = WedgeClasses.AqualeneTransverseSoundVelocity, // m/s
				LongitudinalAttenuationCoeff = WedgeClasses.AqualeneLongitudinalAttenuationCoefficient, // dB/mm
				TransverseAttenuationCoeff = DefaultTransverseAttenuationCoefficient, // dB/mm
				Density = WedgeClasses.AqualeneDensity, // g/cm^3
				LongitudinalVelocityEquivalentClassEpsilon = 50, // m/s
			};

			WedgeClassInfo info_Polyurethane = new WedgeClassInfo
			{
				LongitudinalVelocity = WedgeClasses.PolyurethaneLongitudinalSoundVelocity, // m/s
				TransverseVelocity = WedgeClasses.PolyurethaneTransverseSoundVelocity, // m/s
				LongitudinalAttenuationCoeff = WedgeClasses.PolyurethaneLongitudinalAttenuationCoefficient, // dB/mm
				TransverseAttenuationCoeff = DefaultTransverseAttenuationCoefficient, // dB/mm
				Density = WedgeClasses.PolyurethaneDensity, // g/cm^3
				LongitudinalVelocityEquivalentClassEpsilon = 200, // m/s
			};

			return new WedgeClassInfo[] { info_Rexolite, info_Water, info_Aqualene, info_Polyurethane };
		}

		/// <summary>
		/// Finds water by exact equality with the constants its entry was built from; the density
		/// test uses the literal 1, so it must agree with WaterDensity or the search fails.
		/// </summary>
		private static WedgeClassInfo DefaultWedgeClassInfo()
		{
			foreach (WedgeClassInfo info in _wedgeClassInfo)
			{
				if (info.LongitudinalVelocity == WedgeClasses.WaterLongitudinalSoundVelocity
					&& info.Density == 1
					&& info.LongitudinalAttenuationCoeff == WedgeClasses.WaterLongitudinalAttenuationCoefficient)
				{
					return info;
				}
			}
			// Reached only if no entry matches; since this runs during static initialization, the
			// exception surfaces as a failure to initialize the type.
			throw new System.InvalidProgramException("Can not find Water class information");
		}
	}

	internal static class LawInformationConverter
	{
		// Methods
		internal static List<LawInformation> ConvertToHfocalLaws(List<DelayCalculatorCLI.LawInformation> laws)
		{
			// The output keeps the input order, one converted law per input law; an empty input
			// yields an empty list, and a null input makes the foreach throw.
			List<LawInformation> hfocalLaws = new List<LawInformation>();

			foreach (DelayCalculatorCLI.LawInformation law in laws)
			{
				LawInformation hfocalLaw = ConvertToHfocalLaw(law);
				hfocalLaws.Add(hfocalLaw);
			}

			return hfocalLaws;
		}

		/// <summary>
		/// Inverse of ConvertToHfocalLaws, with the same one-to-one, order-preserving mapping.
		/// </summary>
		internal static List<DelayCalculatorCLI.LawInformation> ConvertToLaws(List<LawInformation> hfocalLaws)
		{
			List<DelayCalculatorCLI.LawInformation> laws = new List<DelayCalculatorCLI.LawInformation>();

			foreach (LawInformation hfocalLaw in hfocalLaws)
			{
				DelayCalculatorCLI.LawInformation law = ConvertToLaw(hfocalLaw);
				laws.Add(law);
			}

			return laws;
		}

		private static LawInformation ConvertToHfocalLaw(DelayCalculatorCLI.LawInformation law)
		{
			// BeamDelay maps to Delay; element and position data are rebuilt as new objects of the
			// target types rather than shared.
			return new LawInformation
			{
				Delay = law.BeamDelay,
				ElementsInformations = ConvertToElementsInformations(law.ElementsInformations),
				PositionInformations = ConvertToPositionInformation(law.PositionInformations),
			};
		}

		private static DelayCalculatorCLI.LawInformation ConvertToLaw(LawInformation hfocalLaw)
		{
			return new DelayCalculatorCLI.LawInformation
			{
				BeamDelay = hfocalLaw.Delay,
				ElementsInformations = ConvertToElementsInformations(hfocalLaw.ElementsInformations),
				PositionInformations = ConvertToPositionInformation(hfocalLaw.PositionInformations),
			};
		}

		/// <summary>
		/// Each element pair becomes a new pair whose emitter and receiver are converted separately
		/// through the overload for the matching source type.
		/// </summary>
		private static List<Elements> ConvertToElementsInformations(List<DelayCalculatorCLI.Elements> elements)
		{
			List<Elements> allelements = new List<Elements>();

			foreach (DelayCalculatorCLI.Elements element in elements)
			{
				var accquisitonElement = new Elements();
				accquisitonElement.Emitter = ConvertToElementsInformation(element.Emitter);
				accquisitonElement.Receiver = ConvertToElementsInformation(element.Receiver);
				allelements.Add(accquisitonElement);
			}

			return allelements;
		}

		/// <summary>
		/// Mirror of the overload above, chosen by the source list's element type.
		/// </summary>
		private static List<DelayCalculatorCLI.Elements> ConvertToElementsInformations(List<Elements> hElements)
		{
			List<DelayCalculatorCLI.Elements> elements = new List<DelayCalculatorCLI.Elements>();

			foreach (Elements hElement in hElements)
			{
				var accquisitonElement = new DelayCalculatorCLI.Elements();
				accquisitonElement.Emitter = ConvertToElementsInformation(hElement.Emitter);
				accquisitonElement.Receiver = ConvertToElementsInformation(hElement.Receiver);
				elements.Add(accquisitonElement);
			}

			return elements;
		}

		/// <summary>
		/// Copies index, delay and state unchanged; nothing is scaled or validated.
		/// </summary>
		private static ElementInformations ConvertToElementsInformation(DelayCalculatorCLI.ElementInformations element)
		{
			return new ElementInformations
			{
				Index = element.Index,
				Delay = element.Delay,
				State = element.State,
			};
		}

		private static DelayCalculatorCLI.ElementInformations ConvertToElementsInformation(ElementInformations hElement)
		{
			return new DelayCalculatorCLI.ElementInformations
			{
				Index = hElement.Index,
				Delay = hElement.Delay,
				State = hElement.State,
			};
		}

		/// <summary>
		/// Copies the six position values, focusing depth, probe and beam skew angles, refracted
		/// angle and the two offsets, without unit conversion.
		/// </summary>
		private static LawPosition ConvertToPositionInformation(DelayCalculatorCLI.LawPosition position)
		{
			return new LawPosition
			{
				FocusingDepth = position.FocusingDepth,
				ProbeSkewAngle = position.ProbeSkewAngle,
				BeamSkewAngle = position.BeamSkewAngle,
				RefractedAngle = position.RefractedAngle,
				PrimaryOffset = position.PrimaryOffset,
				SecondaryOffset = position.SecondaryOffset,
			};
		}

		private static DelayCalculatorCLI.LawPosition ConvertToPositionInformation(LawPosition hfocalPosition)
		{
			return new DelayCalculatorCLI.LawPosition
			{
				FocusingDepth = hfocalPosition.FocusingDepth,
				ProbeSkewAngle = hfocalPosition.ProbeSkewAngle,
				BeamSkewAngle = hfocalPosition.BeamSkewAngle,
				RefractedAngle = hfocalPosition.RefractedAngle,
				PrimaryOffset = hfocalPosition.PrimaryOffset,
				SecondaryOffset = hfocalPosition.SecondaryOffset,
			};
		}
	}
}
