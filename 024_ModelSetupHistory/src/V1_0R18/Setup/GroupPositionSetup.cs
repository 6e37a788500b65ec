/*
 * Holds an ordered list of positions for a group. Equality compares the positions pairwise in
 * order through PositionSetup's equality. Clone copies each position one by one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R18.Setup
{
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();
        public bool Equals(GroupPositionSetup other)
        {
            // Order matters here. Lists holding the same positions in a different order are not
            // equal.
            return other != null && Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // Equal instances always have the same count, so using the count as the hash stays
            // consistent with Equals.
            return Positions.Count;
        }

        public GroupPositionSetup Clone()
        {
            var positionSetupCopy = new List<PositionSetup>();
            foreach (var item in Positions)
            {
                positionSetupCopy.Add(item.Clone());
            }

            return new GroupPositionSetup { Positions = positionSetupCopy };
        }
    }
}
