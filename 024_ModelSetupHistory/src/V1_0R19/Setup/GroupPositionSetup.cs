/*
 * Wraps an ordered list of positions. Equality is element by element in order using each
 * PositionSetup's equality, and Clone clones every position into a new list.
 */
namespace ModelSetupHistory.V1_0R19.Setup
{
	using System;
	using System.Collections.Generic;
    using System.Linq;

    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
	{
		public List<PositionSetup> Positions = new List<PositionSetup>();

		public bool Equals(GroupPositionSetup other)
		{
			if (other == null) return false;
			return Positions.SequenceEqual(other.Positions);
		}

        public override bool Equals(object other)
        {
            return this.Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
		{
			// The hash is only the position count, so lists that SequenceEqual treats as equal
			// always hash alike.
			return Positions.Count;
		}

		public GroupPositionSetup Clone()
		{
            List<PositionSetup> positions = new List<PositionSetup>();
            foreach(PositionSetup item in this.Positions)
            {
                positions.Add(item.Clone());
            }

            return new GroupPositionSetup { Positions = positions };
		}
	}
}
