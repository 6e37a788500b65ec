using System;

namespace BusinessSetupHistory.V1_0R12.Setup.Calibration
{
  /// <summary>
  /// Class that represents the calibration state
  /// </summary>
  public class CalibrationStateSetup : IEquatable<CalibrationStateSetup>
  {
    #region Public Members
    /// <summary>
    /// Velocity calibration setup
    /// </summary>
    public VelocityCalibrationSetup VelocityCalibration = new VelocityCalibrationSetup(); 

    /// <summary>
    /// Wedge Delay calibration setup
    /// </summary>
    public WedgeDelayCalibrationSetup WedgeDelayCalibration = new WedgeDelayCalibrationSetup();

    /// <summary>
    /// Sensitivity calibration setup
    /// </summary>
    public SensitivityCalibrationSetup SensitivityCalibration = new SensitivityCalibrationSetup();

    /// <summary>
    /// TCG calibration setup
    /// </summary>
    public TimeCorrectedGainCalibrationSetup TimeCorrectedGainCalibration = new TimeCorrectedGainCalibrationSetup();

    /// <summary>
    /// TOFD Wedge Delay calibration setup
    /// </summary>
    public TofdWedgeDelayCalibrationSetup TofdWedgeDelayCalibration = new TofdWedgeDelayCalibrationSetup();
    #endregion

    #region Public Accessors
    
    ///<summary>
    /// Compares 2 CalibrationStateSetup objects
    ///</summary>
    public bool Equals(CalibrationStateSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Every part starts as a new instance. The static form still accepts a null assigned later
      // on either side, and two nulls match.
      if (!Equals(VelocityCalibration, other.VelocityCalibration))
        return false;

      if (!Equals(WedgeDelayCalibration, other.WedgeDelayCalibration))
        return false;

      if(!Equals(SensitivityCalibration, other.SensitivityCalibration))
        return false;

      if (!Equals(TimeCorrectedGainCalibration, other.TimeCorrectedGainCalibration))
        return false;

      return (Equals(TofdWedgeDelayCalibration, other.TofdWedgeDelayCalibration));
    }

    ///<summary>
    /// Compares 2 CalibrationStateSetup objects
    ///</summary>
    public override bool Equals(object obj)
    {
      if (obj == null) 
        return false;

      if (ReferenceEquals(this, obj))
        return true;

      // This is an exact type check, so through this overload a derived instance never equals a
      // base instance. The typed Equals above does not check the type.
      if (obj.GetType() != GetType())
        return false;

      return Equals((CalibrationStateSetup) obj);
    }

    ///<summary>
    /// GetHashCode implementation
    ///</summary>
    public override int GetHashCode()
    {
      return 0;
    }
    #endregion
  }
}
