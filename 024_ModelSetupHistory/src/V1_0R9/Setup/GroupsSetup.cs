/*
 * Holds the list of group setups and the ID of the current group. Equality needs the same groups
 * in the same order and the same current ID. Clone clones each group into a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R9.Setup
{
	public class GroupsSetup : IEquatable<GroupsSetup>
	{
		public List<GroupSetup> GroupSetupList = new List<GroupSetup>();

		public uint CurrentGroupID;

		public bool Equals(GroupsSetup other)
		{
			if (other == null)
			{
				return false;
			}
			if (this == other)
			{
				return true;
			}
			// SequenceEqual uses GroupSetup equality for each pair, so the same groups in another
			// order count as different.
			if (!GroupSetupList.SequenceEqual(other.GroupSetupList))
			{
				return false;
			}
			if (CurrentGroupID != other.CurrentGroupID)
			{
				return false;
			}
			return true;
		}

		public override bool Equals(object other)
		{
			return Equals(other as GroupsSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public GroupsSetup Clone()
		{
			// Each group's Clone is called directly, so the list and its entries must be non-null.
			return new GroupsSetup
			{
				GroupSetupList = (from item in GroupSetupList
					select item.Clone()).ToList(),
				CurrentGroupID = CurrentGroupID
			};
		}
	}
}
