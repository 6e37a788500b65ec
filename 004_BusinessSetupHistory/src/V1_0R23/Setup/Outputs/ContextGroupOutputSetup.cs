/*
 * Groups context outputs under an ID with a shared wedge delay, and appends new contexts either as
 * defaults or as copies. Both add methods build the context through a virtual factory, so a
 * derived group can supply a derived context, and then number it one past the last context's ID.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup.Outputs 
{
	public class ContextGroupOutputSetup : System.IEquatable<ContextGroupOutputSetup>
	{
		public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

		public uint ID;
		public double WedgeDelay;

		public void AddDefaultContext()
		{
			var contextSetup = NewContextOutputSetup();
			// An empty list gives -1 + 1 = 0, and a last ID of 4 gives 5. The number follows the
			// last element in the list, not the largest ID.
			contextSetup.ID = (uint)(((int?)ContextOutputSetups.LastOrDefault()?.ID ?? -1) + 1);
			ContextOutputSetups.Add(contextSetup);
		}

		public void AddCopyOf(ContextOutputSetup contextSetup)
		{
			var copyContext = CreateCopyContextOutputSetup(contextSetup);
			// Whatever ID the copy carried is replaced, so the copy gets a fresh number in this
			// group.
			copyContext.ID = (uint)(((int?)ContextOutputSetups.LastOrDefault()?.ID ?? -1) + 1);
			ContextOutputSetups.Add(copyContext);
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
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			// The contexts are compared pairwise in order before the group's own ID and wedge
			// delay.
			if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups)) return false;
			return ID.Equals(other.ID) && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay);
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
