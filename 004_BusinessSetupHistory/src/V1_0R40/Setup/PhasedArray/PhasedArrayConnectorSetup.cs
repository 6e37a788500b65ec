/*
 * Describes one phased-array connector with its identifier, probe, adapter and pulser settings.
 * Its value equality also compares the attached probe and adapter through their own Equals.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R40.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R40.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        /// <summary>
        /// Compared within a tolerance of 1e-14 in Equals; every other scalar field must match
        /// exactly.
        /// </summary>
        public double PulserVoltage;
        public uint ElementOffset;

        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }
            
            // Probe and Adapter go through static object.Equals, so two nulls match.
            return Identifier == other.Identifier
                   && PulseSafety == other.PulseSafety
                   && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                   && ElementOffset == other.ElementOffset
                   && Equals(Probe, other.Probe)
                   && Equals(Adapter, other.Adapter);
        }

        /// <summary>
        /// Any object that is not a PhasedArrayConnectorSetup, null included, is unequal. An
        /// instance of a subclass passes the type test and is then compared field by field.
        /// </summary>
        public override bool Equals(object other)
        {
            return other is PhasedArrayConnectorSetup o && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
