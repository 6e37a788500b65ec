using System;
using BusinessSetupHistory.V1_0R15.Setup.Enums;
using _Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R15.Setup.Outputs
{
  /// <summary>
  /// Class that defines the gate output setup
  /// </summary>
  public class GateOutputSetup : IEquatable<GateOutputSetup>
  {
    #region Public Members

    /// <summary>
    /// Gate ID
    /// </summary>
    public uint ID;

    /// <summary>
    /// Defines wether the gate is enabled or not
    /// </summary>
    public bool GateEnabled;

    /// <summary>
    /// Defines the gate configuration type
    /// </summary>
    public GateConfigurationType GateConfiguration;

    /// <summary>
    /// Defines the gate start position
    /// </summary>
    public double GateStart;

    /// <summary>
    /// Defines the gate range
    /// </summary>
    public double GateRange;

    /// <summary>
    /// Defines the gate threshold
    /// </summary>
    public double Threshold;

    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public GateOutputSetup()
    {
      // New gates start enabled, with a range of 1000 and a threshold of 50. ID is left at 0 for
      // the caller to set.
      GateEnabled = true;
      GateConfiguration = GateConfigurationType.TrueDepth;
      GateStart = 0;
      GateRange = 1000;
      Threshold = 50;
    }

    /// <summary>
    /// Constructor that copy another object instance into a new one
    /// </summary>
    /// <param name="gateSetup"></param>
    public GateOutputSetup(GateOutputSetup gateSetup)
    {
      // ID is not copied and stays 0. AddCopyOf in ContextOutputSetup assigns it.
      GateEnabled = gateSetup.GateEnabled;
      GateConfiguration = gateSetup.GateConfiguration;
      GateStart = gateSetup.GateStart;
      GateRange = gateSetup.GateRange;
      Threshold = gateSetup.Threshold;
    }

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares 2 GateOutputSetup instances
    /// </summary>
    public bool Equals(GateOutputSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // ID takes part in equality, so a copy equals its source only once both carry the same ID.
      if (ID != other.ID)
        return false;

      if (!GateEnabled.Equals(other.GateEnabled))
        return false;

      if (!GateConfiguration.Equals(other.GateConfiguration))
        return false;

      // Start, range and threshold are compared within the helper's tolerance. Enabled state and
      // configuration must match exactly.
      if (!_Math.AreApproximatelyEqual(GateStart, other.GateStart))
        return false;

      if (!_Math.AreApproximatelyEqual(GateRange, other.GateRange))
        return false;

      return _Math.AreApproximatelyEqual(Threshold, other.Threshold);
    }

    /// <summary>
    /// Compares 2 GateOutputSetup instances
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type becomes null after the cast and yields false.
      return Equals(other as GateOutputSetup);
    }

    /// <summary>
    /// GetHasCode implementation
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
