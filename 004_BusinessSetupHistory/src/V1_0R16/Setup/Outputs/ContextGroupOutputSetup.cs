/*
 * Keeps a group ID, a wedge delay and an ordered list of context output setups. New contexts come
 * from virtual factories and are numbered one past the last context's ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup.Outputs
{
	public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
	{
		public uint ID;
		public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
		public double WedgeDelay;

		public void AddDefaultContext()
		{
			var contextOutputSetup = NewContextOutputSetup();
			// An empty list yields null, so ?? gives 0. Otherwise the ID is the last entry's ID
			// plus one, not the largest: IDs 0, 5, 2 give 3.
			contextOutputSetup.ID  = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			ContextOutputSetups.Add(contextOutputSetup);
		}

		public void AddCopyOf(ContextOutputSetup contextSetup)
		{
			var contextOutputSetup = CreateCopyContextOutputSetup(contextSetup);
			contextOutputSetup.ID  = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			ContextOutputSetups.Add(contextOutputSetup);
		}

		/// <summary>
		/// Derived groups can override both factories to put a subclass of ContextOutputSetup into
		/// the list.
		/// </summary>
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
			if(other == null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			// Contexts must match in count and in order, each compared by its own Equals.
			if(!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
			{
				return false;
			}

			return ID == other.ID &&
			       Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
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
