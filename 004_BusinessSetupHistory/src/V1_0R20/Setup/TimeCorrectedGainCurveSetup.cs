/*
 * Holds one time-corrected gain curve as an ordered list of points, together with an index and a
 * synchro flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R20.Setup
{
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();

        public int TCGIndex;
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

            // Index and flag must match exactly, and the points must match pairwise in the same
            // order, so [(0,10),(2,20)] differs from [(2,20),(0,10)].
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
