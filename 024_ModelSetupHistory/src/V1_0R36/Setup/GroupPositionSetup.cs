/*
 * Holds a group's list of position setups. Equality ignores list order by sorting both sides on
 * Type, then ReferenceAxisType, before comparing. Clone deep-copies each entry into a new list.
 */
using ModelSetupHistory.V1_0R36.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();

        #region Equality

        public bool Equals(GroupPositionSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;

            // OrderBy is stable, so entries that share both keys keep their list order. For
            // example, [(B,x),(A,y)] equals [(A,y),(B,x)], but entries with equal keys must appear
            // in the same relative order on both sides.
            var thisOrdered = Positions.OrderBy(p => p.Type).ThenBy(p => p.ReferenceAxisType);
            var otherOrdered = other.Positions.OrderBy(p => p.Type).ThenBy(p => p.ReferenceAxisType);

            return thisOrdered.SequenceEqual(otherOrdered);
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

        #region Cloner

        public GroupPositionSetup Clone()
        {
            var cloneList = new List<PositionSetup>();
            foreach (var positionSetup in Positions)
            {
                // Each entry is cloned directly, so a null entry throws.
                cloneList.Add(positionSetup.Clone());
            }

            return new GroupPositionSetup()
            {
                Positions = cloneList,
            };
        }

        #endregion
    }
}
