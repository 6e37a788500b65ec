/*
 * Keeps a group ID, a wedge delay and an ordered list of context output setups. New and copied
 * contexts are numbered from the last context's ID, and AssignFrom rebuilds the list through
 * AddCopyOf, so the copies are renumbered. Subclasses choose which context type is created by
 * overriding the two factory methods.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R34.Setup.Outputs
{
	public class ContextGroupOutputSetup : System.IEquatable<ContextGroupOutputSetup>
	{
		public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

		public uint ID;

		public double WedgeDelay;


		public uint AddDefaultContext()
		{
			var contextSetup = NewContextOutputSetup();
			// The new ID is one more than the last context's ID, not the largest: with IDs 0, 5, 2
			// the new one gets 3. On an empty list the null propagates and ?? yields 0.
			contextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			ContextOutputSetups.Add(contextSetup);

			return contextSetup.ID;
		}


		public void AddCopyOf(ContextOutputSetup contextSetup)
		{
			var contextSetupCopy = CreateCopyContextOutputSetup(contextSetup);
			contextSetupCopy.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			ContextOutputSetups.Add(contextSetupCopy);
		}


		public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
		{
			this.ID = groupOutputSetup.ID;
			this.WedgeDelay = groupOutputSetup.WedgeDelay;
			this.ContextOutputSetups.Clear();

			// Clear has already run, so the copies are numbered from 0: source IDs 4 and 9 become
			// 0 and 1.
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
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			if (!this.ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
			{
				return false;
			}

			return this.ID == other.ID &&
				   Comparison.AreApproximatelyEqual(this.WedgeDelay, other.WedgeDelay, 1e-14);
		}


		public override bool Equals(object other)
		{
			return this.Equals(other as ContextGroupOutputSetup);
		}


		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
