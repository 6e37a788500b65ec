/*
 * Wraps an ordered list of position setups. It compares them item by item in order, hashes by the
 * item count and clones each item into a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R6.Setup
{
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();

        #region Methods

        public bool Equals(GroupPositionSetup other)
        {
            if (other == null) { return false; }
            return Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // The count is enough for a consistent hash, because lists that compare equal always
            // have the same length.
            return Positions.Count;
        }

        public GroupPositionSetup Clone()
        {
            // Each position is cloned, so the new list shares no items with the original.
            var cloned = new List<PositionSetup>();
            foreach (var item in Positions)
            {
                cloned.Add(item.Clone());
            }
            return new GroupPositionSetup
            {
                Positions = cloned
            };
        }

        #endregion Methods
    }
}
