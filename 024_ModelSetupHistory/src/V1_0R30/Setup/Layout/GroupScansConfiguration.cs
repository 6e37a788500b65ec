/*
 * Two value-like classes describe the scan settings of a group. A GroupScansConfiguration holds a
 * group ID and an optional C-scan configuration, and both classes compare by their fields. Each
 * class's Equals(object) casts with "as" and passes the result to its typed overload, so an object
 * of another type becomes null and is rejected.
 */
using System;

namespace ModelSetupHistory.V1_0R30.Setup.Layout
{
    public class GroupCScanConfiguration
    {
        public int GateId;
        public bool IsThickness;

        public bool Equals(GroupCScanConfiguration other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return GateId.Equals(other.GateId) && IsThickness.Equals(other.IsThickness);
        }


        public override bool Equals(object other)
        {
            return Equals(other as GroupCScanConfiguration);
        }


        public override int GetHashCode()
        {
            // Unchecked lets the multiply wrap instead of throwing. For example, GateId 3 with
            // IsThickness true gives 1191 ^ 1 = 1190.
            return unchecked((GateId * 397) ^ IsThickness.GetHashCode());
        }
    }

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

            // The two-argument static object.Equals treats two null C-scan configurations as equal
            // and one null as unequal; otherwise it calls the virtual Equals(object) above.
            return GroupId.Equals(other.GroupId) && Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
        }


        public override bool Equals(object other)
        {
            return Equals(other as GroupScansConfiguration);
        }


        public override int GetHashCode()
        {
            // Only GroupId feeds the hash, which still agrees with Equals because equal objects
            // always share a GroupId.
            return GroupId.GetHashCode();
        }
    }
}
