/*
 * Links a group ID to a GroupCScanConfiguration and compares instances by both. The nested
 * configurations go through the static object.Equals, which counts two nulls as equal and
 * otherwise calls GroupCScanConfiguration's Equals override; the hash uses only GroupId, which
 * equal instances always share.
 */
using System;

namespace ModelSetupHistory.V1_0R29.Setup.Layout
{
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

            return GroupId.Equals(other.GroupId) && Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupScansConfiguration);
        }

        public override int GetHashCode()
        {
            return GroupId.GetHashCode();
        }
    }
}
