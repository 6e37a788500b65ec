/*
 * Keeps an ordered list of position setups, compared item by item and copied deeply.
 */
namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class GroupPositionSetup: IEquatable<GroupPositionSetup> {
        ///<summary>Position of groups</summary>
        public List<PositionSetup> Positions = new List<PositionSetup>();

        ///<summary>Compare current group position setup to other</summary>
        public bool Equals(GroupPositionSetup other) => other != null && Positions.SequenceEqual(other.Positions);

        public override bool Equals(object other) => Equals(other as GroupPositionSetup);

        /// <summary>
        /// Lists that are equal under Equals have the same count, so hashing by count keeps equal
        /// setups hashing alike.
        /// </summary>
        public override int GetHashCode() => Positions.Count;

        ///<summary>Clone group position setup</summary>
        public GroupPositionSetup Clone() {
            // Each position is cloned into a fresh list, so editing the copy's positions leaves
            // this setup unchanged.
            var positions = new List<PositionSetup>();
            foreach (var obj in Positions) {
                positions.Add(obj.Clone());
            }
            return new GroupPositionSetup {Positions = positions};
        }
    }
}
