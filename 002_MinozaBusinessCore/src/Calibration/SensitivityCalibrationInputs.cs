/*
 * Holds the sensitivity calibration settings for a group: a reference amplitude bounded 0–100 %,
 * starting at 80, and a C-scan amplitude in the same range, starting at 0, plus an envelope and a
 * 2-or-3-angles flag.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Data;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration
{
	class SensitivityCalibrationInputs : CalibrationInputsWithCompensationGain, ISensitivityCalibrationInputs
	{
		public ICScanDataCollectionByContext AmplitudeEnvelope { get; set; }

		public IBoundedValue<double> ReferenceAmplitude { get; }

		public IBoundedValue<double> CScanAmplitudeValue { get; }

		public SensitivityCalibrationInputs(IPhasedArrayConventionalContextGroup targetContextGroup)
			: base(targetContextGroup, null)
		{
			// Both values are bounded to 0–100 in percent, so settings outside that range are kept
			// within it by the bounded value.
			ReferenceAmplitude = new BoundedValueBuilder<double>().SetFullBoundary(0, 100).SetValue(80).SetUnitType(UnitType.Percent).BuildResult();
			CScanAmplitudeValue = new BoundedValueBuilder<double>().SetFullBoundary(0, 100).SetValue(0).SetUnitType(UnitType.Percent).BuildResult();

			Is2or3AnglesCalibration = false;
		}

		public bool Is2or3AnglesCalibration { get; set; }
	}
}
