using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    /// <summary>
    /// Detailed information about probe wedges
    /// </summary>
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        /// <summary>
        /// Gets or sets the list of the probe positioning setup.
        /// </summary>
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        #region IEquatable

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>True if the other object's value is exactly the same as this, false otherwise</returns>
        public bool Equals(MechanicalSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Both lists are sorted by connector and then by the receiver flag, so list order does
            // not affect equality. For example, a transmitter and a receiver on connector 3 line
            // up regardless of their insertion order. OrderBy is stable, so entries sharing both
            // keys keep their list order. LINQ throws on a null list.
            var firstSortedSetup = ProbePositioningSetups
                    .OrderBy(p => p.ConnectorIdentifier)
                    .ThenBy(p => p.IsReceiver);

            var secondSortedSetup = other.ProbePositioningSetups
                    .OrderBy(p => p.ConnectorIdentifier)
                    .ThenBy(p => p.IsReceiver);

            return firstSortedSetup.SequenceEqual(secondSortedSetup);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>True if the other object's value is exactly the same as this, false otherwise</returns>
        public override bool Equals(object other) => Equals(other as MechanicalSetup);

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
