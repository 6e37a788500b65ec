/*
 * Wraps an ordered list of PositionSetup entries. Equality compares the lists element by element,
 * the hash is the entry count, and Clone copies every entry into a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Contains the positions setup.
    /// </summary>
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        /// <summary>The positions for different contexts and profiles.</summary>
        public List<PositionSetup> Positions = new List<PositionSetup>();

        #region Equality members

        public bool Equals(GroupPositionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Entries are compared in order using PositionSetup equality. There is no reference
            // shortcut, and other.Positions must be non-null.
            return Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // Equal sequences always have the same length, so a count-based hash stays consistent
            // with Equals.
            return Positions.Count;
        }

        /// <summary>
        /// Each entry is cloned, so edits to the copy's positions do not reach the source.
        /// </summary>
        public GroupPositionSetup Clone()
        {
            var positions = new List<PositionSetup>();
            foreach (var item in Positions)
            {
                positions.Add(item.Clone());
            }
            return new GroupPositionSetup
            {
                Positions = positions
            };
        }
        #endregion
    }
}
