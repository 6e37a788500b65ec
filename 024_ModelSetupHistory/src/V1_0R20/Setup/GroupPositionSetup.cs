/*
 * Holds an ordered list of position setups. Equality needs the same positions in the same order,
 * and Clone copies each position through its own Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R20.Setup
{
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();

        public bool Equals(GroupPositionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // There is no reference shortcut: SequenceEqual walks both lists and throws if
            // other.Positions is null.
            return Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // Uses only the list length, so setups with lists of equal length share a hash.
            return Positions.Count;
        }

        public GroupPositionSetup Clone()
        {
            var clonePositions = new List<PositionSetup>();

            foreach (var position in Positions)
            {
                clonePositions.Add(position.Clone());
            }

            return new GroupPositionSetup
            {
                Positions = clonePositions
            };
        }
    }
}
