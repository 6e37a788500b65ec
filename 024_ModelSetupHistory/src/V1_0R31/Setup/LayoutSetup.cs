using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R31.Setup.Layout;

namespace ModelSetupHistory.V1_0R31.Setup
{
	/// <summary>
	/// The display layout and the scan configuration of each group.
	/// </summary>
	public class LayoutSetup : IEquatable<LayoutSetup>
	{
		public List<LayoutDisposition> Layout;

		public List<GroupScansConfiguration> GroupScanConfigurations;

		public bool Equals(LayoutSetup other)
		{
			// Starts as false, so a null argument returns false.
			var result = false;

			if (other != null)
			{
				// The same instance is equal without comparing its lists.
				if (ReferenceEquals(this, other))
				{
					result = true;
				}
				else
				{
					result = ListEquals(this.Layout, other.Layout) &&
					  ListEquals(this.GroupScanConfigurations, other.GroupScanConfigurations);
				}
			}

			return result;
		}
		private static bool ListEquals<T>(List<T> first, List<T> second)
		{
			if (ReferenceEquals(first, second))
			{
				return true;
			}

			if (first == null || second == null)
			{
				return false;
			}

			return first.SequenceEqual(second);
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
			return this.Equals(other as LayoutSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
