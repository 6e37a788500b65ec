/*
 * Holds the list of group setups with a uint group identifier, and gives it value equality and a
 * deep Clone that cascade into each GroupSetup.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R19.Setup
{
    public class GroupsSetup : System.IEquatable<GroupsSetup>
    {
        #region Fields

        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        public uint CurrentGroupID;

        #endregion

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

            // Groups must match in count and order, each compared with GroupSetup's own equality.
            return GroupSetupList.SequenceEqual(other.GroupSetupList) &&
            CurrentGroupID == other.CurrentGroupID;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupsSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode(); //To disable "Overrides Add GetHashCode" warning
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public GroupsSetup Clone()
        {
            // Every group is cloned, so the copy shares no GroupSetup instance with the original.
            return new GroupsSetup
            {
                GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = CurrentGroupID
            };
        }
    }
}
