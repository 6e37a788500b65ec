/*
 * Holds the ordered list of conventional connectors for a setup and compares two setups by that
 * list alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R29.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
	{
		public List<ConventionalConnectorSetup> Connectors;

		public ConventionalTechnologySetup()
		{
			// Starts empty, so Equals never meets a null list on this side.
			Connectors = new List<ConventionalConnectorSetup>();
		}

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Order matters: the lists match only with equal length and each pair equal by the
            // connector type's default equality.
            return Connectors.SequenceEqual(other.Connectors);
        }

		public override bool Equals(object other)
		{
			var otherObject = other as ConventionalTechnologySetup;

			return otherObject != null && Equals(otherObject);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
