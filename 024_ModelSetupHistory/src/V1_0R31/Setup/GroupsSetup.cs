namespace ModelSetupHistory.V1_0R31.Setup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// All measurement groups of the setup, plus the ID of the current group.
	/// </summary>
	public class GroupsSetup : IEquatable<GroupsSetup>
	{
		public List<GroupSetup> GroupSetupList = new List<GroupSetup>();

		public uint CurrentGroupID;

		/// <summary>
		/// Determines whether the specified <see cref="GroupsSetup" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="GroupsSetup" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="GroupsSetup" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(GroupsSetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// Groups are compared in list order with GroupSetup.Equals, so the same groups in
			// another order count as different.
			return this.GroupSetupList.SequenceEqual(other.GroupSetupList) &&
				this.CurrentGroupID == other.CurrentGroupID;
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
			return this.Equals(other as GroupsSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public GroupsSetup Clone()
		{
			// Each group is cloned, so the copy shares no GroupSetup instance with this one.
			return new GroupsSetup
			{
				GroupSetupList = this.GroupSetupList
					.Select(item => item.Clone())
					.ToList(),
				CurrentGroupID = this.CurrentGroupID
			};
		}
	}
}
