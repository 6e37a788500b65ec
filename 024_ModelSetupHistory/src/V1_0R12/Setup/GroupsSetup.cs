/*
 * Holds all group setups together with the ID of the current group. Equals requires the same
 * groups in the same order and the same current ID, and Clone clones every group.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R12.Setup
{
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        public uint CurrentGroupID;

        /// <summary>
        /// Starts empty and non-null, because Equals and Clone use it without a null check.
        /// </summary>
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();

        public bool Equals(GroupsSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Groups are compared in order through GroupSetup.Equals, so reordering the list makes
            // two setups unequal.
            return GroupSetupList.SequenceEqual(other.GroupSetupList) &&
                   CurrentGroupID == other.CurrentGroupID;
        }

        public override bool Equals(Object other)
        {
            return Equals(other as GroupsSetup);
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }

        public GroupsSetup Clone()
        {
            return new GroupsSetup
            {
                GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = CurrentGroupID,
            };
        }
    }
}
