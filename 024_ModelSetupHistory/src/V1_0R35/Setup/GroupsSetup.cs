/*
 * Holds the list of group setups and the ID of the current group, compares them in list order and
 * deep-copies them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class GroupsSetup: IEquatable<GroupsSetup>
    {
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        public uint CurrentGroupID;

        #region EqualityComparison
     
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

            // Groups are compared position by position with GroupSetup.Equals, so the same groups
            // in another order are unequal. A null GroupSetupList on either side makes
            // SequenceEqual throw ArgumentNullException.
            return this.GroupSetupList.SequenceEqual(other.GroupSetupList) && CurrentGroupID == other.CurrentGroupID;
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
            // Every group is cloned through GroupSetup.Clone, so the copy shares no group objects
            // with the original.
            return new GroupsSetup
            {
                GroupSetupList = this.GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = this.CurrentGroupID
            };
        }
    }
}
