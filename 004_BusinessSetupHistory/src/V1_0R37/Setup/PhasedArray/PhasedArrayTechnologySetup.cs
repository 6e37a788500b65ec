/*
 * Holds the ordered list of phased array connector setups and compares two technology setups
 * connector by connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R37.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
	{
	    public List<PhasedArrayConnectorSetup> Connectors;

        public PhasedArrayTechnologySetup()
        {
            // The empty list created here lets Equals call SequenceEqual directly; assigning null
            // to the public field would make that call throw.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

	    public bool Equals(PhasedArrayTechnologySetup other)
	    {
	        if (other == null)
	        {
	            return false;
	        }

	        if (ReferenceEquals(this, other))
	        {
	            return true;
	        }

	        // Matching requires the same count and equal connectors at each position.
	        return Connectors.SequenceEqual(other.Connectors);
	    }

	    public override bool Equals(object other)
		{
		    var otherPhasedArrayTechnologySetup = other as PhasedArrayTechnologySetup;
		    return otherPhasedArrayTechnologySetup != null && Equals(otherPhasedArrayTechnologySetup);
		}

		// [Optimization] Comphreensive over-ride GetHashCode not required
		public override int GetHashCode()
		{
		    return base.GetHashCode();
		}
	}
}
