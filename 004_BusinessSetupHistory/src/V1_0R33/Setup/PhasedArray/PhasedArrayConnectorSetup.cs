/*
 * Describes one connector by its identifier, pulser settings, element offset and attached probe
 * and adapter. Equality compares the scalar fields and passes the probe and adapter to their own
 * Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup.PhasedArray {
  public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup> {
    public uint Identifier;
    public PhasedArrayProbeSetup Probe;
    public PhasedArrayAdapterSetup Adapter;
    public bool PulseSafety;
    public double PulserVoltage;
    public uint ElementOffset;

    public bool Equals(PhasedArrayConnectorSetup other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      // A null Probe or Adapter matches only null.
      return Identifier == other.Identifier &&
             PulseSafety == other.PulseSafety &&
             Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
             ElementOffset == other.ElementOffset &&
             Equals(Probe, other.Probe) &&
             Equals(Adapter, other.Adapter);
    }

    /// <summary>
    /// Null and objects of another type give false through the as cast.
    /// </summary>
    public override bool Equals(object other) {
      var otherConnectorSetup = other as PhasedArrayConnectorSetup;
      return otherConnectorSetup != null && Equals(otherConnectorSetup);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
  }
}
