using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for group position setups.
    /// </summary>
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        /// <summary>
        /// List of the group positions for each axis.
        /// </summary>
        public List<PositionSetup> Positions = new List<PositionSetup>();
        

        public bool Equals(GroupPositionSetup other)
        {
            // Positions must match element by element in the same order. A null argument, or any
            // other type passed through Equals(object), gives false.
            return other != null && Positions.SequenceEqual(other.Positions);
        }
        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            return Positions.Count;
        }

        public GroupPositionSetup Clone()
        {
            // Each position is cloned, so the copy holds no PositionSetup instance of the
            // original. A null Positions list throws.
            var linearSetups = new List<PositionSetup>();
            foreach (var position in Positions)
            {
                linearSetups.Add(position.Clone());
            }
            return new GroupPositionSetup()
            {
                Positions = linearSetups
            };
        }
    }
}
