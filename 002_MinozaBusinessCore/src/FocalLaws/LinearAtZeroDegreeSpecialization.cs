/*
 * Derives index spacing and aperture for linear scans at zero degrees from the first two laws'
 * primary offsets. The laws come either from focal-law calculator output or from a
 * LawsConfiguration, and each constructor fills exactly one source, leaving the other null.
 * Spacing is measured between law 0 and law 1 only and is applied across all laws.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using HFocalLawCalculatorCLI;
using Minoza.BusinessCore.DataArea;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
	internal class LinearAtZeroDegreeSpecialization
	{
		private readonly IReadOnlyList<FocalLawCalculator.LawInformation> _calculatorOutput;
		private readonly LawsConfiguration _laws;
		private readonly int _numberOfLaws;

		public LinearAtZeroDegreeSpecialization(IReadOnlyList<FocalLawCalculator.LawInformation> calculatorOutput)
		{
			_calculatorOutput = calculatorOutput;
			_laws = null;
			// Count() is called at once, so a null calculator output throws here rather than
			// later.
			_numberOfLaws = _calculatorOutput.Count();
		}

		public LinearAtZeroDegreeSpecialization(LawsConfiguration laws)
		{
			_laws = laws;
			_calculatorOutput = null;
			_numberOfLaws = _laws.LawCount;
		}

		/// <summary>
		/// Spacing times law count: 0.5 mm with 64 laws gives 32 mm. Fewer than two laws give 0,
		/// since no spacing can be measured.
		/// </summary>
		public double GetLawsApertureInMillimeter()
		{
			if (_numberOfLaws > 1)
				return GetDistanceBetweenTwoLawsInMillimeter() * _numberOfLaws;
			return 0.0;
		}

		public void SetDataArea(IDataAreaIndexResolutionSetter dataArea)
		{
			// Needs at least two laws to read a spacing; otherwise the data area falls back to its
			// default index resolution.
			if (_numberOfLaws > 1)
			{
				dataArea.SetIndexResolutionParameters(GetDistanceBetweenTwoLawsInMillimeter(), _numberOfLaws);
				return;
			}
			dataArea.SetDefaultIndexResolutionParameters();
		}

		public void SetWaveType(ChoiceValue<WaveType> waveTypeChoice)
		{
			// Always sets Longitudinal, whatever value the choice held before.
			waveTypeChoice.SetValue(WaveType.Longitudinal);
		}

		private double GetDistanceBetweenTwoLawsInMillimeter()
		{

			var unitConverter = new UnitConverter<double>(UnitType.Millimeter, UnitType.Meter);
			double distanceBetweenTwoLawsInMillimeter = 0.0;

			// Picks the filled source; Abs makes the result the same whichever law has the larger
			// offset.
			if ((_laws == null) && (_calculatorOutput != null))
			{
				double primaryOffsetLaw1 = unitConverter.Convert(_calculatorOutput[0].PositionInformations.PrimaryOffset);
				double primaryOffsetLaw2 = unitConverter.Convert(_calculatorOutput[1].PositionInformations.PrimaryOffset);
				distanceBetweenTwoLawsInMillimeter = System.Math.Abs(primaryOffsetLaw1 - primaryOffsetLaw2);
				return distanceBetweenTwoLawsInMillimeter;
			}
			if ((_laws != null) && (_calculatorOutput == null))
			{
				double primaryOffsetLaw1 = unitConverter.Convert(_laws.Laws[0].PrimaryOffset);
				double primaryOffsetLaw2 = unitConverter.Convert(_laws.Laws[1].PrimaryOffset);
				distanceBetweenTwoLawsInMillimeter = System.Math.Abs(primaryOffsetLaw1 - primaryOffsetLaw2);
				return distanceBetweenTwoLawsInMillimeter;
			}
			// Reached only when both sources are null or both are set, which neither constructor
			// produces.
			throw new System.NotSupportedException("Laws cannot be interpreted");
		}
	}
}
