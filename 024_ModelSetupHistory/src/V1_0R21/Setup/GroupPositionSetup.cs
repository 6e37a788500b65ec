/*
 * Holds an ordered list of positions. Two groups are equal when both lists have the same length
 * and pairwise equal PositionSetup entries in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R21.Setup
{
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();

        public bool Equals(GroupPositionSetup other)
        {
            return other != null && Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // Equal lists always have the same count, so this stays consistent with Equals.
            return Positions.Count;
        }

        public GroupPositionSetup Clone()
        {
            List<PositionSetup> positions = new List<PositionSetup>();

            foreach (PositionSetup setupPosition in Positions)
            {
                // Each entry is cloned so that the copy's positions can be edited on their own.
                positions.Add(setupPosition.Clone());
            }

            return new GroupPositionSetup
            {
                Positions = positions
            };
        }

    }
}
