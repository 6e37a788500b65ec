/*
 * Holds the ordered list of group setups plus the ID of the current group. Equality walks the list
 * in order with GroupSetup.Equals, and Clone deep-copies every group.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();

        public uint CurrentGroupID;

        #region IEquatable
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

            // Order matters, so the same groups in a different order are not equal. The list check
            // runs before the cheaper ID check.
            return GroupSetupList.SequenceEqual(other.GroupSetupList) &&
                   CurrentGroupID == other.CurrentGroupID;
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

        public GroupsSetup Clone()
        {
            return new GroupsSetup()
            {
                GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = CurrentGroupID,
            };
        }
    }
}
