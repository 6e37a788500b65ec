using System;
using System.Linq;
using System.Collections.Generic;

namespace BusinessSetupHistory.V1_0R13.Setup.PhasedArray
{
    /// <summary>
    /// Stores the technology parameter for the phased array.
    /// </summary>
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PhasedArrayTechnologySetup"/> class.
        /// </summary>
        public PhasedArrayTechnologySetup()
        {
            // Starts empty so that Equals can call SequenceEqual. Assigning null later makes
            // Equals throw ArgumentNullException.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        /// <summary>
        /// Gets or sets the connectors.
        /// </summary>
        public List<PhasedArrayConnectorSetup> Connectors;

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Order matters: the same connectors in another order are not equal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return other is PhasedArrayTechnologySetup otherPhasedArrayTechnologySetup && Equals(otherPhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
