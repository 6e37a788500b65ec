using System;
using BaseUtil.Net.Math;

/// <summary>
/// Phasers 3rd V1_0R31 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R31.Setup.PhasedArray
{
    /// <summary>
    /// class for defining Phased Array TestObject connector data integrity
    /// </summary>
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier = 0;

        public bool PulseSafety;

        public double PulserVoltage;

        public uint ElementOffset = 0;

        public PhasedArrayProbeSetup Probe = null;

        public PhasedArrayAdapterSetup Adapter = null;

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

            // Probe and Adapter go through the static object.Equals, where both null counts
            // as equal and one null as unequal.
            return (Identifier == other.Identifier) &&
                   (PulseSafety == other.PulseSafety) &&
                   Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 0.00000000000001) &&
                   (ElementOffset == other.ElementOffset) &&
                   Equals(Probe, other.Probe) &&
                   Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            // Null or a different type yields false.
            var objectToCompare = other as PhasedArrayConnectorSetup;

            if (objectToCompare != null)
            {
                return Equals(objectToCompare);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
