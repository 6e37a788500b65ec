/*
 * Holds the list of group setups and the id of the current group, compared in order and
 * deep-copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        #region Fields

        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        /// <summary>
        /// Stored alongside the list; nothing here checks that a group with this id exists.
        /// </summary>
        public uint CurrentGroupID;

        #endregion Fields

        #region Methods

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
            // The ordered comparison goes through GroupSetup's IEquatable overload, so each group
            // is compared field by field.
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
                CurrentGroupID = CurrentGroupID,
            };
        }

        #endregion Methods
    }
}
