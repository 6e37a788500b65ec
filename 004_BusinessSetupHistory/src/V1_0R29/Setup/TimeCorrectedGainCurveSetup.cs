/*
 * Holds one time-corrected gain curve: an index, a synchro flag and an ordered list of time and
 * gain points. Two curves are equal when index and flag match and the points match pairwise in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R29.Setup
{
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        public int TCGIndex;
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();
        public bool IsSynchro;

        public bool Equals(TimeCorrectedGainCurveSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return TCGIndex == other.TCGIndex &&
                   IsSynchro == other.IsSynchro &&
                   Points.SequenceEqual(other.Points);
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
