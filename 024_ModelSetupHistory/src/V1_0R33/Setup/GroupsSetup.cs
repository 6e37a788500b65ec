/*
 * Holds the ordered list of group setups and the ID of the current group, compares both by value
 * and deep-copies the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        public uint CurrentGroupID;

        public bool Equals(GroupsSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Groups are compared position by position with GroupSetup's equality, so the same
            // groups in another order are not equal. The current ID is checked only after the
            // lists match.
            return this.GroupSetupList.SequenceEqual(other.GroupSetupList) && this.CurrentGroupID == other.CurrentGroupID;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as GroupsSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public GroupsSetup Clone()
        {
            // Each group is deep-copied through GroupSetup.Clone, in list order.
            var groupSetupList = this.GroupSetupList.Select(item => item.Clone()).ToList();
            return new GroupsSetup
                {
                    GroupSetupList = groupSetupList,
                    CurrentGroupID = this.CurrentGroupID
                };
        }
    }
}
