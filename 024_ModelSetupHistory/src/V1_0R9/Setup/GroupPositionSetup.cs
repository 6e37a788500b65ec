/*
 * Holds an ordered list of position setups. Equality compares the lists in order, and the hash is
 * the list length, so equal lists always hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R9.Setup
{
	public class GroupPositionSetup : IEquatable<GroupPositionSetup>
	{
		public List<PositionSetup> Positions = new List<PositionSetup>();

		/// <summary>
		/// A null other gives false. Positions must match in the same order.
		/// </summary>
		public bool Equals(GroupPositionSetup other)
		{
			return other != null && Positions.SequenceEqual(other.Positions);
		}

		public override bool Equals(object other)
		{
			return Equals(other as GroupPositionSetup);
		}

		public override int GetHashCode()
		{
			// Equal lists have equal lengths, so using the count keeps the hash consistent with
			// Equals, though every list of the same length shares a hash.
			return Positions.Count;
		}

		/// <summary>
		/// Each position's Clone is called directly, so the list must not contain null entries.
		/// </summary>
		public GroupPositionSetup Clone()
		{
			List<PositionSetup> list = new List<PositionSetup>();
			foreach (PositionSetup position in Positions)
			{
				list.Add(position.Clone());
			}
			return new GroupPositionSetup
			{
				Positions = list
			};
		}
	}
}
