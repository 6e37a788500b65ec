/*
 * Holds the ordered list of group setups and the ID of the current group. Equals requires the same
 * groups in the same order, each compared through GroupSetup.Equals, plus an equal CurrentGroupID.
 * Clone clones each group into a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        /// <summary>
        /// Compared only as a number; nothing here checks that it matches an ID in GroupSetupList.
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
    }
}
