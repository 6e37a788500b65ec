using System;

namespace ModelSetupHistory.V1_0R5.Setup.Layout
{
    /// <summary>
    /// Describes the configuration of the graphical representation of a layout.
    /// </summary>
    public class GroupScansConfiguration
    {
        /// <summary>Identifier of the group we configure the scans layout of.</summary>
        public int GroupId;

        /// <summary>Graph of the C-Scan associated to the group.</summary>
        public GroupCScanConfiguration GroupCScanConfiguration;

        #region Equality members

        /// <summary>
        /// Two configurations are equal when they have the same group id and equal C-Scan
        /// configurations. A null argument is never equal.
        /// </summary>
        public bool Equals(GroupScansConfiguration other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Static object.Equals treats two null C-Scan configurations as equal. Otherwise it
            // defers to the first one's Equals.
            return GroupId.Equals(other.GroupId) && Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
        }

        /// <summary>
        /// Anything that is not a GroupScansConfiguration becomes null through the as cast, so it
        /// compares unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as GroupScansConfiguration);
        }

        public override int GetHashCode()
        {
            return GroupId.GetHashCode();
        }

        #endregion
    }
}
