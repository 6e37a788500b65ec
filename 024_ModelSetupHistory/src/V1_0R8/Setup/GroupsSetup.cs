/*
 * Holds the list of group setups and the ID of the current group. The list is compared in order
 * and deep-copied group by group.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R8.Setup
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

            // SequenceEqual compares the groups pairwise through GroupSetup.Equals, so the same
            // groups in a different order are unequal. CurrentGroupID is not checked against the
            // list.
            return GroupSetupList.SequenceEqual(other.GroupSetupList) &&
                   CurrentGroupID == other.CurrentGroupID;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupsSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public GroupsSetup Clone()
        {
            var groupsSetup = new GroupsSetup();
            // Each group is cloned, so the copy's list holds new GroupSetup instances.
            groupsSetup.GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList();
            groupsSetup.CurrentGroupID = CurrentGroupID;

            return groupsSetup;
        }
    }
}
