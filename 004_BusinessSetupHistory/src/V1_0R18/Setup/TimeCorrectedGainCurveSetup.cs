/*
 * Holds an indexed curve of time and gain points with an IsSynchro flag, and compares index and
 * flag exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R18.Setup
{
	public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
	{
		public int TCGIndex;
		public bool IsSynchro;
		public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();


		public bool Equals(TimeCorrectedGainCurveSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Points are compared in order through TimeCorrectedGainPointSetup.Equals, so the same
			// points in another order make the curves unequal. Both lists must be non-null.
			return TCGIndex == other.TCGIndex && IsSynchro == other.IsSynchro && Points.SequenceEqual(other.Points);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as TimeCorrectedGainCurveSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
