using ModelSetupHistory.V1_0R9.Setup.Layout;
using System;
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R9.Setup
{
	public class LayoutSetup : IEquatable<LayoutSetup>
	{
		public List<LayoutDisposition> Layout;

		public List<GroupScansConfiguration> GroupScanConfigurations;

		/// <summary>
		/// Layout and GroupScanConfigurations are dereferenced directly, so both must be non-null
		/// on this instance.
		/// </summary>
		public bool Equals(LayoutSetup other)
		{
			if (other == null)
			{
				return false;
			}
			if (this == other)
			{
				return true;
			}
			if (!Layout.Equals(other.Layout))
			{
				return false;
			}
			if (!GroupScanConfigurations.Equals(other.GroupScanConfigurations))
			{
				return false;
			}
			return true;
		}

		public override bool Equals(object other)
		{
			return Equals(other as LayoutSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
