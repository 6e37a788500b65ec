/*
 * Holds the list of group setups and the ID of the current group; both equality and cloning cover
 * both members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R7.Setup
{
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        #region Members

        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        public uint CurrentGroupID;

        #endregion Members

        #region Operators

        public bool Equals(GroupsSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Order matters: the same groups in another order, or the same groups with a different
            // CurrentGroupID, are unequal.
            return GroupSetupList.SequenceEqual(other.GroupSetupList) && CurrentGroupID == other.CurrentGroupID;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupsSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Operators

        #region Methods

        public GroupsSetup Clone()
        {
            // Each group is cloned into a new list, so adding or removing groups on the copy
            // leaves the source list unchanged.
            return new GroupsSetup
            {
                GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = CurrentGroupID
            };
        }

        #endregion Methods
    }
}
