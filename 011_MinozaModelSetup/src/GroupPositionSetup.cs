/*
 * Holds a group's list of positions; Equals ignores list order and Clone deep-copies every
 * PositionSetup.
 */
using Minoza.Model.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Setup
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

            // This class has no == overload, so this is a reference check.
            if (other == this)
            {
                return true;
            }

            // Both lists are sorted by Type, then ReferenceAxisType, before comparing, so [Type 2,
            // Type 1] equals [Type 1, Type 2]. OrderBy is stable, so entries that share both keys
            // keep their list order.
            IOrderedEnumerable<PositionSetup> thisPositions = Positions.OrderBy(p => p.Type).ThenBy(p => p.ReferenceAxisType);
            IOrderedEnumerable<PositionSetup> otherPositions = other.Positions.OrderBy(p => p.Type).ThenBy(p => p.ReferenceAxisType);
            return thisPositions.SequenceEqual(otherPositions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public GroupPositionSetup Clone()
        {
            var clonedPositions = new List<PositionSetup>();

            foreach (PositionSetup posSetup in Positions)
            {
                clonedPositions.Add(posSetup.Clone());
            }

            return new GroupPositionSetup {Positions = clonedPositions};
        }

    }
}
