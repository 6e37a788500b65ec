/*
 * Holds a computed group gain and per-context gain offsets that Apply writes to the group.
 * Construction captures the current gain and the offsets of the same contexts, so Cancel can write
 * them back. The sensitivity calibration state is cleared on each Apply and set again only when
 * requested.
 */
using Minoza.BusinessCore.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Calibration
{
	class SensitivityCalibrationResult : ISensitivityCalibrationResult
	{
		readonly Dictionary<uint, double> _oldGainOffsets;
		readonly double _oldGain;

		public SensitivityCalibrationResult(bool valid, IPhasedArrayConventionalContextGroup group, double gain, IReadOnlyDictionary<uint, double> gainOffsets)
		{
			IsValid = valid;
			TargetGroup = group;
			Gain = gain;
			GainOffsets = gainOffsets;

			// Captured at construction, so Cancel restores the values from when the result was
			// built, not from just before Apply.
			_oldGain = TargetGroup.GroupGain.AcquisitionGain.Value;
			_oldGainOffsets = new Dictionary<uint, double>();
			foreach (var key in gainOffsets.Keys)
			{
				_oldGainOffsets[key] = TargetGroup.ContextCollection[key].GainOffset.Value;
			}
		}

		public bool IsValid { get; }

		public void Apply(IEnumerable<uint> contexts = null, bool setCalibrationState = false)
		{
			if (!IsValid)
			{
				throw new InvalidOperationException("Cannot apply invalid result");
			}

			var groupCalibrationState = (((IContextGroup)TargetGroup).CalibrationState as CalibrationState);
			// The state is cleared before writing, so it ends up calibrated only when
			// setCalibrationState is true.
			groupCalibrationState.SetSensitivityCalibrated(false);
			if (setCalibrationState)
			{
				TargetGroup.GroupGain.HasAReferenceGain.Value = true;
			}

			// With a context filter, only offsets for the listed contexts are written, but the
			// group gain is always written.
			IReadOnlyDictionary<uint, double> offsets = contexts == null ? GainOffsets : GainOffsets.Where(kv => contexts.Contains(kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value);
			ApplyGainAndGainOffsets(Gain, offsets);

			if (setCalibrationState)
			{
				groupCalibrationState.SetSensitivityCalibrated(true);
			}
		}

		public void Cancel()
		{
			ApplyGainAndGainOffsets(_oldGain, _oldGainOffsets);
		}

		void ApplyGainAndGainOffsets(double gain, IReadOnlyDictionary<uint, double> gainOffsets)
		{
			// Offsets are written in ascending context ID order, then the group gain last.
			foreach (var key in gainOffsets.Keys.OrderBy(k => k))
			{
				TargetGroup.ContextCollection[key].GainOffset.Value = gainOffsets[key];
			}
			TargetGroup.GroupGain.AcquisitionGain.Value = gain;
		}

		public IPhasedArrayConventionalContextGroup TargetGroup { get; }
		public double Gain { get; }
		public IReadOnlyDictionary<uint, double> GainOffsets { get; }
	}
}
