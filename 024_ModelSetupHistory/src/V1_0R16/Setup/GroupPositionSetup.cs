/*
 * Holds an ordered list of PositionSetup items, which is compared in order, hashed by its count
 * and deep-copied item by item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R16.Setup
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

           // Order matters, so the same positions in another order are unequal; both lists must be
           // non-null.
           return Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Equal instances always have lists of the same length, so the count keeps the
                // hash consistent with Equals.
                return Positions.Count;
            }
        }

        public GroupPositionSetup Clone()
        {
            List<PositionSetup> positions = new List<PositionSetup>();
            foreach (PositionSetup item in Positions)
            {
                positions.Add(item.Clone());
            }

            return new GroupPositionSetup()
            {
                Positions = positions
            };
        }
    }
}
