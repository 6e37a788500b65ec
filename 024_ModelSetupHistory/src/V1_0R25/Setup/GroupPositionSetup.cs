/*
 * Keeps an ordered list of positions, compares two groups element by element through PositionSetup
 * equality, and deep-copies them so that a clone shares no PositionSetup objects with its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();

        #region IEquatable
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
            // The hash is just the list length, which agrees with Equals because equal sequences
            // always have equal counts.
            return Positions.Count;
        }
        #endregion

        public GroupPositionSetup Clone()
        {
            var positions = new List<PositionSetup>();
            foreach (var position in Positions)
            {
                positions.Add(position.Clone());
            }
            return new GroupPositionSetup()
            {
                Positions = positions
            };
        }
    }
}
