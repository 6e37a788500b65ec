/*
 * Calibration state of a context group: one part per calibration kind plus a DAC flag, each part
 * created empty with the setup. Equals matches two states part by part through each part's own
 * Equals, and two states are equal only when every part and the flag agree.
 */
using System;

namespace Minoza.BusinessCore.Setup.Calibration
{
    public class CalibrationStateSetup : IEquatable<CalibrationStateSetup>
    {
        public VelocityCalibrationSetup VelocityCalibration = new VelocityCalibrationSetup();
        public WedgeDelayCalibrationSetup WedgeDelayCalibration = new WedgeDelayCalibrationSetup();
        public SensitivityCalibrationSetup SensitivityCalibration = new SensitivityCalibrationSetup();
        public TimeCorrectedGainCalibrationSetup TimeCorrectedGainCalibration = new TimeCorrectedGainCalibrationSetup();
        public TofdWedgeDelayCalibrationSetup TofdWedgeDelayCalibration = new TofdWedgeDelayCalibrationSetup();
        public DistanceGainSizingGroupSetup DistanceGainSizingSetup = new DistanceGainSizingGroupSetup();
        public bool IsDacCalibrated;

        public bool Equals(CalibrationStateSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Static object.Equals lets two missing parts match and a missing part differ from a
            // present one; when both exist, the part's own Equals decides, e.g. two velocity parts
            // with IsCalibrated true and false differ.
            return Equals(VelocityCalibration, other.VelocityCalibration) &&
                   Equals(WedgeDelayCalibration, other.WedgeDelayCalibration) &&
                   Equals(SensitivityCalibration, other.SensitivityCalibration) &&
                   Equals(TimeCorrectedGainCalibration, other.TimeCorrectedGainCalibration) &&
                   Equals(TofdWedgeDelayCalibration, other.TofdWedgeDelayCalibration) &&
                   Equals(DistanceGainSizingSetup, other.DistanceGainSizingSetup) &&
                   IsDacCalibrated == other.IsDacCalibrated;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CalibrationStateSetup);
        }

        /// <summary>
        /// A constant hash code stays consistent with Equals for every state.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
