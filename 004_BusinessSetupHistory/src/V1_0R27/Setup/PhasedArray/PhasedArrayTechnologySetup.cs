using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R27.Setup.PhasedArray
{
    /// <summary>
    /// Phased-Array technology coupling
    /// </summary>
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        //List of connectors that contains model of PA Probe.
        public List<PhasedArrayConnectorSetup> Connectors;

        /// <summary>
        /// Build a new PhasedArrayTechnologySetup
        /// </summary>
        public PhasedArrayTechnologySetup()
        {
            // Connectors starts empty rather than null so that Equals can call SequenceEqual
            // without a null check.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        /// <summary>
        /// Determines whether the specified <see cref="PhasedArrayTechnologySetup"/> is equal to the current <see cref="PhasedArrayTechnologySetup"/>.
        /// </summary>
        /// <param name="other">The <see cref="PhasedArrayTechnologySetup"/> to compare with the current <see cref="PhasedArrayTechnologySetup"/>.</param>
        /// <returns>true if the specified <see cref="PhasedArrayTechnologySetup"/> is equal to the current <see cref="PhasedArrayTechnologySetup"/>; otherwise, false.</returns>
        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The connectors are compared in order, each through its own IEquatable Equals, which
            // ignores the connector Identifier. A null Connectors list on either side makes this
            // throw.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            // Subclass instances pass the is pattern and are compared on Connectors alone.
            return (other is PhasedArrayTechnologySetup element) 
                   && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
