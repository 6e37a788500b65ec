/*
 * Holds a computed material velocity that Apply writes to the group and Cancel reverts to the
 * velocity read at construction. A velocity change clears every calibration state listed, and only
 * velocity is marked calibrated again, when requested.
 */
using Minoza.BusinessCore.Calibration.Dgs;
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration
{
	class VelocityCalibrationResult : IVelocityCalibrationResult
	{
		readonly double _oldVelocity;

		public VelocityCalibrationResult(bool valid, double velocity, IPhasedArrayConventionalContextGroup group)
		{
			IsValid = valid;
			Velocity = velocity;
			TargetGroup = group;

			// Captured at construction, so Cancel restores the value from when the result was
			// built.
			_oldVelocity = TargetGroup.Velocity.TotalVelocity.Value;
		}

		public bool IsValid { get; }

		public void Apply(IEnumerable<uint> contexts = null, bool setCalibrationState = false)
		{
			if (!IsValid)
			{
				throw new InvalidOperationException("Cannot apply invalid result");
			}

			// Time-corrected gain, distance attenuation correction, sensitivity, wedge delay and
			// velocity states are all cleared before the new velocity is written.
			var groupCalibrationState = TargetGroup.CalibrationState as CalibrationState;
			groupCalibrationState.SetTimeCorrectedGainCalibrated(false);
			groupCalibrationState.SetDistanceAttenuationCorrectionCalibrated(false);
			groupCalibrationState.SetSensitivityCalibrated(false);
			groupCalibrationState.SetWedgeDelayCalibrated(false);
			groupCalibrationState.SetVelocityCalibrated(false);


			ApplyVelocity(Velocity);
			if (setCalibrationState)
			{
				groupCalibrationState.SetVelocityCalibrated(true);
			}
		}

		public void Cancel()
		{
			ApplyVelocity(_oldVelocity);
		}

		void ApplyVelocity(double velocity)
		{
			TargetGroup.Velocity.TotalVelocity.Value = velocity;
		}

		public double Velocity { get; }

		public IPhasedArrayConventionalContextGroup TargetGroup { get; }
	}
}
