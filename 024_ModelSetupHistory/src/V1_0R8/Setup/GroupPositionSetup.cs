/*
 * Wraps an ordered list of position setups, with equality over the list, a hash based on the
 * count, and a deep copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R8.Setup
{
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();

        public bool Equals(GroupPositionSetup other)
        {
            // Positions compare in order, so a reordered list is unequal.
            return other != null && Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // Equal setups hold lists of the same length, so using the count keeps the hash
            // consistent with Equals, though every list of one length gets the same value.
            return Positions.Count;
        }

        public GroupPositionSetup Clone()
        {
            List<PositionSetup> newPositions = new List<PositionSetup>();
            foreach (PositionSetup position in Positions)
            {
                // Each position is cloned, so the copy shares no PositionSetup instances with the
                // original.
                newPositions.Add(position.Clone());
            }

            GroupPositionSetup groupPositions = new GroupPositionSetup()
            {
                Positions = newPositions,
            };

            return groupPositions;
        }

    }
}
