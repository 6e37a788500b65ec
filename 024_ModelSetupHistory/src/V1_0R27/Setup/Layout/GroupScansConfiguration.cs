/*
 * Ties a group ID to an optional C-scan configuration, with value equality over both.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout
{
    using System;

    public class GroupScansConfiguration
    {
        public int GroupId;
        public GroupCScanConfiguration GroupCScanConfiguration;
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

            // The static object.Equals treats two null configurations as equal and one null as
            // unequal; otherwise GroupCScanConfiguration's Equals decides.
            return this.GroupId.Equals(other.GroupId) && Equals(this.GroupCScanConfiguration, other.GroupCScanConfiguration);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as GroupScansConfiguration);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null configuration contributes 0, which matches Equals treating two nulls as
                // equal.
                return (this.GroupId.GetHashCode() * 397) ^ (this.GroupCScanConfiguration != null ? this.GroupCScanConfiguration.GetHashCode() : 0);
            }
        }
    }
}
