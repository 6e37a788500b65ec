using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for groups setup.
    /// </summary>
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        /// <summary>
        /// List of the group setups. Each group setup in this list is associated with one Group tab on the MainScreen.
        /// </summary>
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();

        /// <summary>
        /// ID of the group that is currently shown to the user.
        /// </summary>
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

            // Groups must match in the same order as the tabs, and the shown group ID must match
            // too.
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

        public GroupsSetup Clone()
        {
            // Each group is copied through GroupSetup.Clone, so what a group copy shares with the
            // original follows that method.
            return new GroupsSetup
            {
                GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = CurrentGroupID
            };
        }

    }
}
