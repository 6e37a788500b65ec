/*
 * Holds a time-corrected gain curve as an index, a synchronization flag and an ordered list of
 * points. Two curves are equal only when the index and flag match and the points match one for one
 * in the same order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BusinessSetupHistory.V1_0R32.Setup
{
	public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
	{
        public Int32 TCGIndex;

		public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();

		public bool IsSynchro;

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

            return TCGIndex == other.TCGIndex
                   && IsSynchro == other.IsSynchro
                   && Points.SequenceEqual(other.Points);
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
