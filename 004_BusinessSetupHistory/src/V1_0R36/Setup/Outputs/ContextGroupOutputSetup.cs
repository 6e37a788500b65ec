/*
 * Holds a group of context output setups with a group ID and a wedge delay. New contexts come from
 * virtual factory methods, so subclasses can supply derived context types. Each added context gets
 * the ID after the last one in the list, and AssignFrom rebuilds this group as a copy of another
 * through AddCopyOf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup.Outputs
{
	public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
	{
		public uint ID;
		public double WedgeDelay;

		public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

		public uint AddDefaultContext()
		{
			ContextOutputSetup contextOutputSetup = NewContextOutputSetup();
			// The new ID follows the last entry, not the largest: IDs 0, 1, 5 give 6, and an empty
			// list gives 0.
			contextOutputSetup.ID = (ContextOutputSetups.LastOrDefault() != null) ? ContextOutputSetups.LastOrDefault().ID + 1 : 0;

			ContextOutputSetups.Add(contextOutputSetup);

			return contextOutputSetup.ID;
		}

		public void AddCopyOf(ContextOutputSetup contextSetup)
		{
			ContextOutputSetup contextOutputSetup = CreateCopyContextOutputSetup(contextSetup);
			contextOutputSetup.ID = (ContextOutputSetups.LastOrDefault() != null) ? ContextOutputSetups.LastOrDefault().ID + 1 : 0;

			ContextOutputSetups.Add(contextOutputSetup);
		}

		public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
		{
			ID = groupOutputSetup.ID;
			WedgeDelay = groupOutputSetup.WedgeDelay;

			// Copies go through AddCopyOf, which renumbers contexts 0, 1, 2 in list order. Source
			// contexts with IDs 3 and 7 therefore come back as 0 and 1.
			ContextOutputSetups.Clear();
			foreach (ContextOutputSetup contextOutputSetup in groupOutputSetup.ContextOutputSetups)
			{
				AddCopyOf(contextOutputSetup);
			}
		}

		protected virtual ContextOutputSetup NewContextOutputSetup()
		{
			return new ContextOutputSetup();
		}

		protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
		{
			return new ContextOutputSetup(other);
		}

		public bool Equals(ContextGroupOutputSetup other)
		{
			if (other == null)
				return false;

			if (this == other)
				return true;

			if (ContextOutputSetups.SequenceEqual(other.ContextOutputSetups) == false)
				return false;

			return (ID == other.ID
					&& Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14));
		}

		public override bool Equals(object other)
		{
			return Equals(other as ContextGroupOutputSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
