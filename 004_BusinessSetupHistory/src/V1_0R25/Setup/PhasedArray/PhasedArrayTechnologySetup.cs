/*
 * Holds the phased array connectors of a setup and compares two setups connector by connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R25.Setup.PhasedArray
{
    /// <summary>
    /// Tree like structure to test a Phased Array FrameGrabber
    /// </summary>
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        /// <summary>
        /// The connector are phased array connector
        /// </summary>
        public List<PhasedArrayConnectorSetup> Connectors;

        public PhasedArrayTechnologySetup()
        {
            // The list is created here so Equals can call SequenceEqual on it. If a caller sets
            // Connectors to null, that call throws ArgumentNullException.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Order counts here: each pair is compared through PhasedArrayConnectorSetup.Equals.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other) => Equals(other as PhasedArrayTechnologySetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
