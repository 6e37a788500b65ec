/*
 * Holds the list of group setups together with the current group ID. It compares groups in order
 * through each group's own equality and deep-copies the list by cloning each group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R27.Setup
{
    public class GroupsSetup : System.IEquatable<GroupsSetup>
    {
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        public uint CurrentGroupID;

        public bool Equals(GroupsSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The list is walked in order, so the same groups in a different order count as
            // unequal. Each pair is compared through GroupSetup.Equals, and the current group ID
            // is checked afterwards.
            return this.GroupSetupList.SequenceEqual(other.GroupSetupList) &&
                this.CurrentGroupID == other.CurrentGroupID;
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
                GroupSetupList = this.GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = this.CurrentGroupID
            };
        }
    }
};
