/*
 * Holds a technology's phased-array connectors and compares two such setups by their connector
 * lists, in order, through each connector's Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R26.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;

        public PhasedArrayTechnologySetup()
        {
            // Starting with an empty list lets Equals call SequenceEqual on a new instance without
            // a null check.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }
        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;
            
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            // A non-null object of another type becomes null under as, and the typed Equals then
            // returns false.
            return (!ReferenceEquals(other, null) && Equals(other as PhasedArrayTechnologySetup));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
