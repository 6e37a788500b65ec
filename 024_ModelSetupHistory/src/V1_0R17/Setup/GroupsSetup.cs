/*
 * Holds the list of group setups plus the selected group ID, with deep copying and ordered
 * comparison.
 */
namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class GroupsSetup: IEquatable<GroupsSetup> {
        ///<summary>Current selected group ID</summary>
        public uint CurrentGroupID;

        ///<summary>List of groups</summary>
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();

        ///<summary>Compare current multi-group setup to other</summary>
        public bool Equals(GroupsSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // Groups must match in the same order, each through GroupSetup's Equals, so the same
            // groups in another order make the setups unequal.
            return GroupSetupList.SequenceEqual(other.GroupSetupList) && CurrentGroupID == other.CurrentGroupID;
        }

        /// <summary>
        /// A null argument, or one that is not a GroupsSetup, becomes null through the as cast, and
        /// the typed Equals then returns false.
        /// </summary>
        public override bool Equals(object other) => Equals(other as GroupsSetup);

        public override int GetHashCode() => base.GetHashCode();

        ///<summary>Clone multi-group setup</summary>
        public GroupsSetup Clone() => new GroupsSetup {GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
                                                       CurrentGroupID = CurrentGroupID};
    }
}
