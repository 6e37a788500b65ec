/*
 * Bundles five calibration setups and compares two bundles field by field. Each field starts as a
 * new instance, and equality hands every pair to static object.Equals, so each setup type's own
 * Equals decides the result.
 */
namespace BusinessSetupHistory.V1_0R23.Setup.Calibration
{
	public class CalibrationStateSetup : System.IEquatable<CalibrationStateSetup>
	{
		public VelocityCalibrationSetup VelocityCalibration = new VelocityCalibrationSetup();
		public WedgeDelayCalibrationSetup WedgeDelayCalibration = new WedgeDelayCalibrationSetup();
		public SensitivityCalibrationSetup SensitivityCalibration = new SensitivityCalibrationSetup();
		public TimeCorrectedGainCalibrationSetup TimeCorrectedGainCalibration = new TimeCorrectedGainCalibrationSetup();
		public TofdWedgeDelayCalibrationSetup TofdWedgeDelayCalibration = new TofdWedgeDelayCalibrationSetup();

		public bool Equals(CalibrationStateSetup other)
        {
	        if (ReferenceEquals(other, null)) return false;
	        if (ReferenceEquals(this, other)) return true;
	        return Equals(VelocityCalibration, other.VelocityCalibration) && Equals(WedgeDelayCalibration, other.WedgeDelayCalibration) &&
	               Equals(SensitivityCalibration, other.SensitivityCalibration) &&
	               Equals(TimeCorrectedGainCalibration, other.TimeCorrectedGainCalibration) &&
	               Equals(TofdWedgeDelayCalibration, other.TofdWedgeDelayCalibration);
        }

        public override bool Equals(object obj)
        {
	        if (ReferenceEquals(null, obj)) return false;
	        if (ReferenceEquals(this, obj)) return true;
	        // Requires the exact same runtime type, so an instance of a derived class never equals
	        // a plain CalibrationStateSetup, even when every field matches.
	        if (obj.GetType() != GetType()) return false;
	        return Equals((CalibrationStateSetup) obj);
        }

        public override int GetHashCode()
        {
	        // Returns the same value for every instance, which stays consistent with the
	        // field-wise Equals whatever the fields hold.
	        return 0;
        }
    }
}
