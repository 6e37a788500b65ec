namespace ModelSetupHistory.V1_0R31.Setup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Holds the ordered positions of one group; the order of the list is part of equality.
	/// </summary>
	public class GroupPositionSetup : IEquatable<GroupPositionSetup>
	{
		/// <summary>
		/// Gets or sets the list of positions.
		/// </summary>
		public List<PositionSetup> Positions = new List<PositionSetup>();

		/// <summary>
		/// Determines whether the specified <see cref="GroupPositionSetup" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="GroupPositionSetup" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="GroupPositionSetup" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(GroupPositionSetup other)
		{
			if (other == null)
				return false;

			// Positions are compared one to one in list order with PositionSetup.Equals, so the
			// same positions in another order compare unequal.
			return this.Positions.SequenceEqual(other.Positions);
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object other)
		{
			return this.Equals(other as GroupPositionSetup);
		}

		public override int GetHashCode()
		{
			return Positions.Count;
		}

		/// <summary>
		/// Each position is cloned into a new list, so editing the copy's positions leaves this
		/// instance untouched.
		/// </summary>
		public GroupPositionSetup Clone()
		{
			List<PositionSetup> positions = new List<PositionSetup>();

			foreach (PositionSetup position in this.Positions)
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
