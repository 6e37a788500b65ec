/*
 * Holds an ordered list of group setups plus a current group ID, compares them element by element,
 * and deep-copies the list through each item's Clone.
 */
using System.Collections.Generic;
using System.Linq;


namespace ModelSetupHistory.V1_0R34.Setup
{
    public class GroupsSetup : System.IEquatable<GroupsSetup>
    {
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

            // SequenceEqual compares the lists in order using each GroupSetup's own equality, and
            // it throws ArgumentNullException if either list is null. The ID check runs only after
            // the lists match.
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
            return new GroupsSetup
            {
                GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = CurrentGroupID
            };
        }

        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();

        public uint CurrentGroupID;
    }
}
