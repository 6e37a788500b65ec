// GENERATED, DO NOT EDIT!

using System;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R12.Setup.Conventional
{
  /// <summary>
  /// Current setup for the connection.
  /// </summary>
  public class ConventionalConnectorSetup : IEquatable<ConventionalConnectorSetup>
  {
	  public uint Identifier;
    public ConventionalProbeSetup ProbePulser;
    public ConventionalProbeSetup ProbeReceiver;
    public double PulserVoltage;
    public uint PulserIndex;
    public uint ReceiverIndex;

    public bool Equals(ConventionalConnectorSetup other)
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
        Identifier == other.Identifier
        && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
        && object.Equals(ProbePulser, other.ProbePulser)
        && object.Equals(ProbeReceiver, other.ProbeReceiver)
        && (PulserIndex == other.PulserIndex)
        && (ReceiverIndex == other.ReceiverIndex));
    }

    public override bool Equals(object other)
    {
      return Equals(other as ConventionalConnectorSetup);
    }

    public override int GetHashCode()
    {
      unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
    }
  }
}
