/*
 * Wraps a list of positions, compares two such lists as unordered collections and clones each
 * position when copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class GroupPositionSetup: IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();

        #region EqualityComparison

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

            // Sorting both sides by Type and then ReferenceAxisType makes list order irrelevant,
            // e.g. [(T1,X),(T2,Y)] equals [(T2,Y),(T1,X)]. Duplicates still count, and items
            // sharing both keys keep their original relative order because OrderBy is stable.
            var orderedThisPositions = Positions.OrderBy(p => p.Type).ThenBy(p => p.ReferenceAxisType);
            var orderedOtherPositions = other.Positions.OrderBy(p => p.Type).ThenBy(p => p.ReferenceAxisType);
            
            // SequenceEqual compares items with PositionSetup.Equals, so values only need to be
            // approximately equal.
            return orderedThisPositions.SequenceEqual(orderedOtherPositions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        #endregion

        public GroupPositionSetup Clone()
        {
            var positions = new List<PositionSetup>();
            foreach (PositionSetup s in Positions)
            {
                positions.Add(s.Clone());
            }

            return new GroupPositionSetup
            {
                Positions = positions
            };
        }
    }
}
