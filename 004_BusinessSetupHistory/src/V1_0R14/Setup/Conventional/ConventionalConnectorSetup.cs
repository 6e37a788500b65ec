using System;
using  Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R14.Setup.Conventional
{
  /// <summary>
  /// Class defining the Conventional connector setup
  /// </summary>
  public class ConventionalConnectorSetup : IEquatable<ConventionalConnectorSetup>
  {
    #region Public Members

    /// <summary>
    /// Connector identifier
    /// </summary>
    public uint Identifier;

    /// <summary>
    /// Pulser Probe
    /// </summary>
    public ConventionalProbeSetup ProbePulser;

    /// <summary>
    /// Receiver Probe
    /// </summary>
    public ConventionalProbeSetup ProbeReceiver;

    /// <summary>
    /// Pulser voltage
    /// </summary>
    public double PulserVoltage;

    /// <summary>
    /// Pulser index
    /// </summary>
    public uint PulserIndex;
    
    /// <summary>
    /// Receiver index
    /// </summary>
    public uint ReceiverIndex;

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares 2 conventional connector setups
    /// </summary>
    public bool Equals(ConventionalConnectorSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      if (Identifier != other.Identifier)
        return false;

      // Voltage is compared within the helper's tolerance, and the indices exactly.
      if (!Math.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage))
        return false;

      // The static form is used, so either probe may be null, and two nulls match.
      if (!Equals(ProbePulser, other.ProbePulser))
        return false;

      if (!Equals(ProbeReceiver, other.ProbeReceiver))
        return false;

      if (PulserIndex != other.PulserIndex)
        return false;

      return ReceiverIndex == other.ReceiverIndex;
    }

    /// <summary>
    /// Compared 2 conventional connector setups
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type fails the cast and gives false.
      var otherAsType = other as ConventionalConnectorSetup;
      return otherAsType != null && Equals(otherAsType);
    }

    /// <summary>
    /// Hashcode implementation
    /// </summary>
    public override int GetHashCode()
    {
      unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
    }

    #endregion
  }
}
