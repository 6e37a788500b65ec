/*
 * Holds a group's ordered list of positions. Equals compares the positions element by element in
 * order, and Clone deep-copies each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R12.Setup
{
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();
        
        public bool Equals(GroupPositionSetup other)
        {
            // Both lists must be non-null, and the same positions in a different order make the
            // setups unequal.
            return other != null && Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // Equal setups always have lists of equal length, so the count gives a hash consistent
            // with Equals.
            return Positions.Count;
        }

        /// <summary>
        /// Each position is cloned into a new list, so edits to the copy do not reach the
        /// original's positions.
        /// </summary>
        public GroupPositionSetup Clone()
        {
            List<PositionSetup> positions = new List<PositionSetup>();

            foreach (PositionSetup item in Positions)
            {
                positions.Add(item.Clone());
            }

            return new GroupPositionSetup
            {
                Positions = positions,
            };
        }
    }
}
