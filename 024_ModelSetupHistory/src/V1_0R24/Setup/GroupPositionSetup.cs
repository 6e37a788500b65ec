/*
 * Holds an ordered list of position setups, compared in order, hashed by count and deep-copied
 * item by item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        #region Fields

        public List<PositionSetup> Positions = new List<PositionSetup>();

        #endregion Fields

        #region Methods

        public bool Equals(GroupPositionSetup other)
        {
            // SequenceEqual uses PositionSetup's default equality and throws ArgumentNullException
            // when either list is null.
            return other != null && Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // Equal lists always have equal counts, so the count is a consistent but coarse hash.
            return Positions.Count;
        }

        public GroupPositionSetup Clone()
        {
            List<PositionSetup> setups = new List<PositionSetup>();
            foreach (PositionSetup groupPositionSetup in Positions)
            {
                // A null entry throws here, since Clone is called on each item.
                setups.Add(groupPositionSetup.Clone());
            }
            return new GroupPositionSetup
            {
                Positions = setups
            };
        }

        #endregion Methods
    }
}
