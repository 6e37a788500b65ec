/*
 * Holds the list of group setups and the ID of the current group, with value equality and deep
 * copying through each GroupSetup's Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Setup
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

            // SequenceEqual is order-sensitive, so the same groups in another order are unequal,
            // and CurrentGroupID must also match.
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
