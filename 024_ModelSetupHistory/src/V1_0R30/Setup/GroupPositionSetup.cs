using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R30.Setup
{
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();

        /// <summary>
        /// Positions are compared in order. A null argument returns false,
        /// including one passed from Equals(object) with a non-matching type.
        /// </summary>
        public bool Equals(GroupPositionSetup other) => other != null && this.Positions.SequenceEqual(other.Positions);

        public override bool Equals(object other) => Equals(other as GroupPositionSetup);

        public override int GetHashCode() => Positions.Count;

        /// <summary>
        /// Each position is cloned, so the copy owns its own PositionSetup objects.
        /// </summary>
        public GroupPositionSetup Clone()
        {
            var positions = new List<PositionSetup>();
            foreach (var item in Positions)
            {
                positions.Add(item.Clone());
            }
            return new GroupPositionSetup
            {
                Positions = positions
            };
        }
    }
}
