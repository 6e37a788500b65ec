/*
 * Groups the five calibration-state parts of a setup and compares two groups part by part. Each
 * part is created by its field initializer, so a freshly constructed instance has none of them
 * null. Equals checks the parts in a fixed order and stops at the first mismatch.
 */
using System;

namespace BusinessSetupHistory.V1_0R28.Setup.Calibration
{
    //---------------------------------------------------------------------------------------
    // CalibrationStateSetup
    /// <summary>
    /// Description of the state of the calibration.
    /// </summary>
    public class CalibrationStateSetup : IEquatable<CalibrationStateSetup>
    {
        public VelocityCalibrationSetup VelocityCalibration = new VelocityCalibrationSetup();
        public WedgeDelayCalibrationSetup WedgeDelayCalibration = new WedgeDelayCalibrationSetup();
        public SensitivityCalibrationSetup SensitivityCalibration = new SensitivityCalibrationSetup();
        public TimeCorrectedGainCalibrationSetup TimeCorrectedGainCalibration = new TimeCorrectedGainCalibrationSetup();
        public TofdWedgeDelayCalibrationSetup TofdWedgeDelayCalibration = new TofdWedgeDelayCalibrationSetup();

        //-----------------------------------------------------------------------------------
        public bool Equals(CalibrationStateSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The static object.Equals returns true for the same reference or two nulls and false
            // when only one side is null. Otherwise it calls the part's Equals(object).
            return Equals(VelocityCalibration, other.VelocityCalibration)
                   && Equals(WedgeDelayCalibration, other.WedgeDelayCalibration)
                   && Equals(SensitivityCalibration, other.SensitivityCalibration)
                   && Equals(TimeCorrectedGainCalibration, other.TimeCorrectedGainCalibration)
                   && Equals(TofdWedgeDelayCalibration, other.TofdWedgeDelayCalibration);
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Exact runtime type required, so a derived instance never equals a base one through
            // this overload.
            if (obj.GetType() != GetType())
                return false;

            return Equals((CalibrationStateSetup)obj);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            // A constant keeps the hash consistent with Equals, since equal objects must hash
            // alike; every instance then falls in the same hash bucket.
            return 0;
        }
    }
}
