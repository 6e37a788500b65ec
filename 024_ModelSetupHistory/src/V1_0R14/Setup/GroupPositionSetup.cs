/*
 * Holds an ordered list of position setups, compared element by element, hashed by count, and
 * deep-copied by cloning each element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R14.Setup
{
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();

        #region IEquatable<GroupPositionSetup> Implementations

        public bool Equals(GroupPositionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // other.Positions must be non-null or SequenceEqual throws. Order matters, so [a, b]
            // differs from [b, a].
            return Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // Equal lists always have equal counts, so this hash agrees with Equals.
            return Positions.Count;
        }

        #endregion

        #region ClonableProperty Implementation

        public GroupPositionSetup Clone()
        {
            var list = new List<PositionSetup>();

            foreach (PositionSetup positionSetup in Positions)
            {
                list.Add(positionSetup.Clone());
            }

            return new GroupPositionSetup
            {
                Positions = list
            };
        }

        #endregion
    }
}
