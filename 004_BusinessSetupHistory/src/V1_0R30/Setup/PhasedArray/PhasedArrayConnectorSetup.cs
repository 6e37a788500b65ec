/*
 * Records one phased-array connector: its identifier, the probe and adapter attached to it, a
 * pulse safety flag, the pulser voltage and an element offset. Equals matches the identifier, the
 * flag and the offset exactly and the voltage within 1e-14. It hands Probe and Adapter to their
 * own Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        #region Public Fields

        public uint Identifier;

        public PhasedArrayProbeSetup Probe;

        public PhasedArrayAdapterSetup Adapter;

        public bool PulseSafety;

        public double PulserVoltage;

        public uint ElementOffset;

        #endregion Public Fields

        #region Public Methods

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

            // The two-argument Equals calls resolve to the static object.Equals. That returns true
            // for two nulls and false when only one side is null; otherwise it calls the virtual
            // Equals(object) of Probe or Adapter.
            const double TOLERANCE = 1e-14;
            // Probe and Adapter may both be null.
            return Identifier == other.Identifier
                   && PulseSafety == other.PulseSafety
                   && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, TOLERANCE)
                   && ElementOffset == other.ElementOffset
                   && Equals(Probe, other.Probe)
                   && Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            var o = other as PhasedArrayConnectorSetup;
            return o != null && Equals(o);
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        #endregion Public Methods
    }
}
