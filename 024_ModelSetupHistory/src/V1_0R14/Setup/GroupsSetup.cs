/*
 * Holds the list of group setups plus the current group ID, compares them by value and copies
 * them. Equality needs the same groups in the same order and the same ID.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R14.Setup
{
    public class GroupsSetup : System.IEquatable<GroupsSetup>
    {
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        public uint CurrentGroupID;

        public bool Equals(GroupsSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual checks item by item with each GroupSetup's own Equals, so reordering
            // the groups makes two setups unequal.
            return GroupSetupList.SequenceEqual(other.GroupSetupList) &&
                   CurrentGroupID == other.CurrentGroupID;
        }

        public override bool Equals(object? other)
        {
            return Equals(other as GroupsSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The copy gets a new list, and each group in it comes from that group's own Clone call.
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
