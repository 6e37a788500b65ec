using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage tcg curves properties
	/// </summary>
	public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
	{
		/// <summary>
		/// Gets or sets the index of the tcg.
		/// </summary>
		/// <value>
		/// The index of the tcg.
		/// </value>
		public int TCGIndex;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is synchro.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is synchro; otherwise, <c>false</c>.
		/// </value>
		public bool IsSynchro;

		/// <summary>
		/// Gets or sets the points.
		/// </summary>
		/// <value>
		/// The points.
		/// </value>
		public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();

		/// <summary>
		/// Returns true if the data objects are equals
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(TimeCorrectedGainCurveSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// Points are compared in stored order, so the same points in a different order count
			// as a change. Both lists must be non-null, because SequenceEqual throws on null.
			return TCGIndex == other.TCGIndex
			       && IsSynchro == other.IsSynchro
			       && Points.SequenceEqual(other.Points);
		}

		/// <summary>
		/// Returns true if the objects are equals
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as TimeCorrectedGainCurveSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
