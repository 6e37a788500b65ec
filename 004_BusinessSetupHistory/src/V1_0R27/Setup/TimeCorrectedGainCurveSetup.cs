/*
 * Holds a time-corrected gain curve as a point list, an index and a synchronization flag. Two
 * curves are equal when the index and flag match and the points match pairwise in list order, so
 * reordered points make the curves unequal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
	{
		/// <summary>
		/// Starts empty rather than null, so SequenceEqual has a list to enumerate on a fresh
		/// curve.
		/// </summary>
		public List<TimeCorrectedGainPointSetup> Points = new();
		public int TCGIndex;
		public bool IsSynchro;

		public bool Equals(TimeCorrectedGainCurveSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;


			return TCGIndex == other.TCGIndex && IsSynchro == other.IsSynchro &&
			       Points.SequenceEqual(other.Points);
		}

		public override bool Equals(object obj) => Equals(obj as TimeCorrectedGainCurveSetup);

		public override int GetHashCode() => base.GetHashCode();
	}
}
