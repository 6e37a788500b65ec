using System;
using BusinessSetupHistory.V1_0R14.Setup.Enums;

namespace BusinessSetupHistory.V1_0R14.Setup.Conventional
{
  /// <summary>
  /// Class defining the pulser transducer setup
  /// </summary>
  public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
  {
    #region Public Members

    ///<summary>
    /// Conventional Probe
    /// </summary>
    public ConventionalTransducerSetup Pulser;

    /// <summary>
    /// Conventional wedge
    /// </summary> 
    public ConventionalWedgeSetup Wedge;

    /// <summary>
    /// Type of probe
    /// </summary>
    public ProbeType ProbeType;

    /// <summary>
    /// Integrated wedge flag
    /// </summary>
    public bool IsIntegratedWedge;

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares two probe asemblies
    /// </summary>
    public bool Equals(ConventionalProbeSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Pulser and Wedge may be null on either side; two nulls count as equal.
      if (!object.Equals(Pulser, other.Pulser))
        return false;

      if (!object.Equals(Wedge, other.Wedge))
        return false;

      if (ProbeType != other.ProbeType)
        return false;

      return IsIntegratedWedge == other.IsIntegratedWedge;
    }

    /// <summary>
    /// Compares two probe assemblies
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type fails the cast and gives false.
      var otherAsType = other as ConventionalProbeSetup;
      return otherAsType != null && Equals(otherAsType);
    }

    /// <summary>
    /// HashCode implementation
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
