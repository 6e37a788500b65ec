/*
 * Holds the ordered list of group setups and the current group ID. Two instances are equal only
 * when the groups match pairwise in the same order and the current IDs agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        public UInt32           CurrentGroupID;

        #region Equality

        public bool Equals(GroupsSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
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

        #endregion

        #region Cloner

        public GroupsSetup Clone()
        {
            return new GroupsSetup
            {
                GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = CurrentGroupID
            };
        }

        #endregion
    }
}
