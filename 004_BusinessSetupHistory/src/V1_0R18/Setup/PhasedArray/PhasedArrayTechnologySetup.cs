/*
 * Holds the list of phased array connectors and compares two technology setups by comparing their
 * connectors in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SetupHistoryConverter;
using BusinessSetupHistory.V1_0R17.Setup;
using System.Runtime.InteropServices;


namespace BusinessSetupHistory.V1_0R18.Setup.PhasedArray
{
	[Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
	public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
	{
		public List<PhasedArrayConnectorSetup> Connectors;

        /// <summary>
        /// Starts with an empty list so that Equals can compare a freshly built object.
        /// </summary>
        public PhasedArrayTechnologySetup()
        {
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
            // The comparison depends on order and runs pairwise through
            // PhasedArrayConnectorSetup's typed Equals. A null Connectors on either side throws.
            return Connectors.SequenceEqual(other.Connectors);
        }

		public override bool Equals(object other)
		{
			var otherSetup = other as PhasedArrayTechnologySetup;
			return otherSetup != null && Equals(otherSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
