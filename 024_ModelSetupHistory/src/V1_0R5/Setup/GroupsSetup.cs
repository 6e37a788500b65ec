/*
 * Holds the ordered list of group setups together with the ID of the current group.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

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

            // Groups must match in the same order, each through GroupSetup's typed Equals; a null
            // GroupSetupList on this side makes SequenceEqual throw.
            return GroupSetupList.SequenceEqual(other.GroupSetupList)
                   && CurrentGroupID == other.CurrentGroupID;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupsSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Each group is cloned, so the copy shares no GroupSetup; GroupSetupList and its elements
        /// must be non-null.
        /// </summary>
        public GroupsSetup Clone()
        {
            return new GroupsSetup
            {
                GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = CurrentGroupID
            };
        }
    }
}
