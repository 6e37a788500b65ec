/*
 * Groups one instance of each calibration sub-setup with a DAC flag and defines value equality
 * over all of them. Every sub-setup field starts as a fresh default object, so a new instance
 * holds no null parts unless a caller assigns null. The typed Equals compares the sub-setups
 * through the static object.Equals. That call matches two nulls, rejects a single null and
 * otherwise defers to each part's own Equals. The object overload adds an exact runtime type check
 * before delegating.
 */
using System;

namespace BusinessSetupHistory.V1_0R41.Setup.Calibration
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

            return Equals(VelocityCalibration, other.VelocityCalibration)
                   && Equals(WedgeDelayCalibration, other.WedgeDelayCalibration)
                   && Equals(SensitivityCalibration, other.SensitivityCalibration)
                   && Equals(TimeCorrectedGainCalibration, other.TimeCorrectedGainCalibration)
                   && Equals(TofdWedgeDelayCalibration, other.TofdWedgeDelayCalibration)
                   && Equals(DistanceGainSizingSetup, other.DistanceGainSizingSetup)
                   && IsDacCalibrated == other.IsDacCalibrated;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The types must match exactly, so an instance of a derived class is never equal
            // through this overload, even though the typed Equals would accept it.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((CalibrationStateSetup)obj);
        }

        /// <summary>
        /// Only IsDacCalibrated feeds the hash. Equals requires that flag to match, so equal
        /// instances always hash alike, and at most two distinct hash values occur.
        /// </summary>
        public override int GetHashCode()
        {
            return IsDacCalibrated.GetHashCode();
        }
    }
}
