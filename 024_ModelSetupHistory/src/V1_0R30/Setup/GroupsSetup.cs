/*
 * Holds the list of group setups with the current group id. Equals compares the list in order
 * through GroupSetup's Equals, and Clone deep-copies it through GroupSetup.Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R30.Setup
{
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        public uint CurrentGroupID;

        public bool Equals(GroupsSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Order matters: the same groups in a different order compare unequal, and
            // SequenceEqual throws if either list is null.
            return this.GroupSetupList.SequenceEqual(other.GroupSetupList) &&
                   this.CurrentGroupID == other.CurrentGroupID;
        }

        public override bool Equals(object other) => Equals(other as GroupsSetup);

        public override int GetHashCode() => base.GetHashCode();

        public GroupsSetup Clone() => new GroupsSetup
        {
            GroupSetupList = this.GroupSetupList.Select(item => item.Clone()).ToList(),
            CurrentGroupID = this.CurrentGroupID
        };
    }
}
