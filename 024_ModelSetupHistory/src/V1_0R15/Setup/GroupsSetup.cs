using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R15.Setup
{
    /// <summary>
    /// All groups of a setup, plus the ID of the current group.
    /// </summary>
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        /// <summary>
        /// Groups information in a list.
        /// </summary>
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();

        public uint CurrentGroupID;

        #region IEquatable

        /// <summary>
        /// Determines whether the specified <see cref="GroupsSetup" /> is equal to the current <see cref="GroupsSetup" />
        /// .
        /// </summary>
        /// <param name="other">The other groups setup to check for equality.</param>
        /// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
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

            // Groups are compared in list order, so reordering the groups makes two setups
            // unequal. CurrentGroupID must also match.
            return GroupSetupList.SequenceEqual(other.GroupSetupList) && (CurrentGroupID == other.CurrentGroupID);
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
            return new GroupsSetup
            {
                GroupSetupList = new List<GroupSetup>(GroupSetupList.Select(item => item.Clone())),
                CurrentGroupID = CurrentGroupID
            };
        }
    }
}
