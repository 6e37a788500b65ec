/*
 * Gathers all capture settings and TFM context groups of a setup, and compares two such setups
 * list by list, in order, through each element's own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R18.Setup.TotalFocusingMethod
{
	public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
	{
		public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
		public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

		public FullMatrixCaptureTechnologySetup()
		{
			// Both lists start empty rather than null, which Equals needs, because SequenceEqual
			// throws on a null list.
			SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
			ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
		}



		public bool Equals(FullMatrixCaptureTechnologySetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return SettingsSetups.SequenceEqual(other.SettingsSetups) && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((FullMatrixCaptureTechnologySetup)obj);
		}

		public override int GetHashCode()
		{
			// Only the two counts are hashed, and a null list counts as 0; for example, 3 settings
			// and 2 groups give (3 * 397) ^ 2 = 1191 ^ 2 = 1189.
			unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
		}
	}
}
