/*
 * Holds one phased array connector: its identifier, element offset, pulser voltage and pulse
 * safety flag, plus an attached probe setup and adapter setup. Equality compares the scalar fields
 * first, then hands off to the probe's and the adapter's own Equals.
 */
using System;
using BusinessSetupHistory.V1_0R36.Setup.Conventional;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup.PhasedArray
{
  public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
  {
    public uint Identifier;
    public PhasedArrayProbeSetup Probe;
    public PhasedArrayAdapterSetup Adapter;
    public bool PulseSafety;
    public double PulserVoltage;
    public uint ElementOffset;

    public bool Equals(PhasedArrayConnectorSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // PulserVoltage counts as equal within 1E-14.
      return Identifier == other.Identifier
             && PulseSafety == other.PulseSafety
             && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1E-14)
             && ElementOffset == other.ElementOffset
             && Equals(Probe, other.Probe)
             && Equals(Adapter, other.Adapter);
    }

    public override bool Equals(object other)
    {
      var o = other as PhasedArrayConnectorSetup;
      return o != null && Equals(o);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
