// GENERATED, DO NOT EDIT!

using System;
using BusinessSetupHistory.V1_0R12.Setup.Enums;


namespace BusinessSetupHistory.V1_0R12.Setup.Conventional
{
  /// <summary>
  /// Probe current setup.
  /// </summary>
  public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
  {
    public ConventionalTransducerSetup Pulser;
    public ConventionalWedgeSetup Wedge;
    public ProbeType ProbeType;
    public bool IsIntegratedWedge;

    public bool Equals(ConventionalProbeSetup other)
    {
      if (other == null)
      {
        return false;
      }

      // if they are the same reference
      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return (
        object.Equals(Pulser, other.Pulser)
        && object.Equals(Wedge, other.Wedge)
        && (ProbeType == other.ProbeType)
        && (IsIntegratedWedge == other.IsIntegratedWedge));
    }

    public override bool Equals(object other)
    {
      return Equals(other as ConventionalProbeSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

  }
}
