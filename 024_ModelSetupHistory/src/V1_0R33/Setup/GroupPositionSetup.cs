/*
 * Holds a group's list of position setups, compares two lists regardless of their order, and
 * deep-copies them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R33.Setup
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

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // Both lists are sorted by Type, then by ReferenceAxisType, before the pairwise
            // comparison, so [a, b] equals [b, a]. OrderBy is stable, so ties keep their list
            // order.
            var array1 = this.Positions.OrderBy(p => p.Type).ThenBy(p => p.ReferenceAxisType);
            var array2 = other.Positions.OrderBy(p => p.Type).ThenBy(p => p.ReferenceAxisType);
            // Uses PositionSetup's own equality item by item and fails when the counts differ.
            return array1.SequenceEqual(array2);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Each position is cloned into a fresh list, so the copy shares neither list nor items
        /// with this instance.
        /// </summary>
        public GroupPositionSetup Clone()
        {
            var positionSetups = new List<PositionSetup>();
            foreach (var positionTuple in this.Positions)
            {
                positionSetups.Add(positionTuple.Clone());
            }

            return new GroupPositionSetup
                {
                    Positions = positionSetups
                };
        }
    }
}
