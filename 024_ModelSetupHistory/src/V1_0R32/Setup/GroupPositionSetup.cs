/*
 * Keeps an ordered list of PositionSetup entries, compares them pairwise with SequenceEqual and
 * copies each entry through PositionSetup.Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R32.Setup
{
    /// <summary>
    /// Ordered positions for one group. Equality needs the same count and order, and a null
    /// other gives false.
    /// </summary>
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        /// <summary>
        /// Must stay non-null, because Equals, GetHashCode and Clone all use it directly.
        /// </summary>
        public List<PositionSetup> Positions = new List<PositionSetup>();

        public bool Equals(GroupPositionSetup other)
        {
            return other != null && Positions.SequenceEqual(other.Positions);

        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        /// <summary>
        /// Equal setups always have the same count, so hashing only the count keeps them on the
        /// same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Positions.Count;
        }

        public GroupPositionSetup Clone()
        {
            var positionsClone = new List<PositionSetup>();
            foreach (var item in Positions)
            {
                positionsClone.Add(item.Clone());
            }

            return new GroupPositionSetup { Positions = positionsClone };
        }
    }
}
