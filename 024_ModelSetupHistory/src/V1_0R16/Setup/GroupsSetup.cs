/*
 * Holds the list of group setups and the current group ID. Equals compares the list in order plus
 * the ID, and Clone deep-copies each group through GroupSetup.Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R16.Setup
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

            // Both lists must be non-null for SequenceEqual; elements compare through
            // GroupSetup.Equals.
            return GroupSetupList.SequenceEqual(other.GroupSetupList) 
                && CurrentGroupID == other.CurrentGroupID;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Inherits the need of GroupSetup.Clone for a set FormationSetup in every group.
        /// </summary>
        public GroupsSetup Clone()
        {
            return new GroupsSetup()
            {
                GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(), 
                CurrentGroupID = CurrentGroupID
            };
        }
    }
}
