/*
 * Holds a group's ordered list of positions, with order-sensitive equality, a count-based hash and
 * a deep copy.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();

        public bool Equals(GroupPositionSetup other)
        {
            // Order-sensitive. A null other gives false; a null Positions list on either side throws.
            return other != null && Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // The hash is the element count, which any two lists that SequenceEqual accepts have
            // in common.
            return Positions.Count;
        }

        /// <summary>
        /// Each position is cloned into a new list, so the copy and the original share no
        /// PositionSetup; a null Positions list makes the loop throw.
        /// </summary>
        public GroupPositionSetup Clone()
        {
            var positions = new List<PositionSetup>();

            foreach (var position in Positions)
            {
                positions.Add(position.Clone());
            }

            return new GroupPositionSetup
                       {
                           Positions = positions
                       };
        }
    }
}
