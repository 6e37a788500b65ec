using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup.Outputs
{
	/// <summary>
	///     Context Group Setup.
	/// </summary>
	public class ContextGroupOutputSetup 
		: IEquatable<ContextGroupOutputSetup>
	{
		#region Properties

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public uint ID;

		/// <summary>
		///     Gets or sets the list of ContextOutputSetup.
		/// </summary>
		public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

		/// <summary>
		///     Gets or sets the wedge delay.
		/// </summary>
		/// <value>
		///     The wedge delay.
		/// </value>
		public double WedgeDelay;

		#endregion

		/// <summary>
		///     Adds the default context setup and returns its ID.
		/// </summary>
		public uint AddDefaultContext()
		{
			var newContextSetup = NewContextOutputSetup();
			// The new ID is the last entry's ID plus one, not the largest ID plus one, and it is 0
			// when the list is empty. For example, [0, 1, 2] gives 3 and [4, 1] gives 2. A last ID
			// of uint.MaxValue wraps to 0 when unchecked.
			newContextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			ContextOutputSetups.Add(newContextSetup);
			return newContextSetup.ID;
		}

		public void AddCopyOf(ContextOutputSetup contextSetup)
		{
			// The copy gets a fresh ID under the same rule, so the ID of contextSetup is not kept.
			var newContextSetup = CreateCopyContextOutputSetup(contextSetup);
			newContextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			ContextOutputSetups.Add(newContextSetup);
		}

		public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
		{
			ID = groupOutputSetup.ID;

			WedgeDelay = groupOutputSetup.WedgeDelay;

			// The list is cleared before copying, so passing this object as the source empties its
			// own list. Copies are renumbered 0, 1, 2 and so on in source order, so the result
			// equals the source only if the source IDs already ran that way.
			ContextOutputSetups.Clear();
			foreach (var existingContextSetup in groupOutputSetup.ContextOutputSetups)
			{
				AddCopyOf(existingContextSetup);
			}
		}

		/// <summary>
		/// Override these factories to place derived context types in the list.
		/// </summary>
		protected virtual ContextOutputSetup NewContextOutputSetup()
		{
			return new ContextOutputSetup();
		}

		protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
		{
			return new ContextOutputSetup(other);
		}

		#region Equality members

		public bool Equals(ContextGroupOutputSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Contexts are compared first and in order, so a reordered or extra context returns
			// false before ID or WedgeDelay is checked.
			if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups)) return false;

			return ID == other.ID
				   && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ContextGroupOutputSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}
}
