/*
 * Describes a time corrected gain curve as an index, a synchro flag and an ordered list of points.
 * Two curves are equal when index and flag match and the points match pairwise in the same order.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R14.Setup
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

            // SequenceEqual uses each point's IEquatable Equals and needs both lists non-null; a
            // curve holding the same points in another order is not equal.
            return TCGIndex == other.TCGIndex &&
                IsSynchro == other.IsSynchro &&
                Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj) => Equals(obj as TimeCorrectedGainCurveSetup);
        public override int GetHashCode() => base.GetHashCode();
    }
}
