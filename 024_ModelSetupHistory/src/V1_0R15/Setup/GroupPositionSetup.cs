/*
 * Holds an ordered list of position setups. Two instances are equal when their lists match element
 * by element in order, and Clone gives each copy its own list of cloned entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R15.Setup
{
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        /// <summary>
        /// List of settings of position of each shift
        /// </summary>
        public List<PositionSetup> Positions = new List<PositionSetup>();

        public bool Equals(GroupPositionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // SequenceEqual needs the same length and order, and it compares entries with the
            // default equality comparer for PositionSetup.
            return Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // Equal instances have lists of equal length, so the count stays consistent with
            // Equals.
            return Positions.Count;
        }

        /// <summary>
        /// Create coppy of this object.
        /// </summary>
        /// <returns>Coppy of this object</returns>
        public GroupPositionSetup Clone()
        {
            List<PositionSetup> positions = new List<PositionSetup>();
            foreach (PositionSetup DA in Positions)
            {
                positions.Add(DA.Clone());
            }
            return new GroupPositionSetup
            {
                Positions = positions
            };
        }
    }
}
