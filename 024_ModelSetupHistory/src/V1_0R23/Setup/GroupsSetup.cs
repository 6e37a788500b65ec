/*
 * Holds an ordered list of group setups plus a current group ID. It provides value equality and a
 * deep copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R23.Setup
{
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        public uint CurrentGroupID;

        public bool Equals(GroupsSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // List order matters here. SequenceEqual pairs items by position, so the same groups
            // in a different order make the two setups unequal.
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
            // Each item is copied through its own Clone, so the new list shares no items with this
            // one.
            return new GroupsSetup
            {
                GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = CurrentGroupID,
            };
        }
    }
}
