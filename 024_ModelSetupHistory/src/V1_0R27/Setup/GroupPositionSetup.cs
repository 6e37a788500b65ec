using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R27.Setup
{
    /// <summary>
    /// Holds the ordered positions of one group. Two instances are equal only when their position
    /// lists match element by element, in the same order.
    /// </summary>
    public class GroupPositionSetup : System.IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();

        public bool Equals(GroupPositionSetup other)
        {
            if (other == null)
                return false;
            return Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            return Positions.Count;
        }

        //There was inconsistent use of cloning data for group create / modified by groupID a unique clone of data was being required in each view subscription
        public GroupPositionSetup Clone()
        {
            // Each position is cloned, so the copy shares no PositionSetup object with the
            // original.
            var newPositions = new List<PositionSetup>();

            foreach (var position in this.Positions)
                newPositions.Add(position.Clone());

            return new GroupPositionSetup
            {
                Positions = newPositions
            };
        }

    }
};
