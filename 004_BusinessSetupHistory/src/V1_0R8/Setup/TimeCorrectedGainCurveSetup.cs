/*
 * Holds a time-corrected gain curve as an ordered list of points, plus its TCGIndex and a synchro
 * flag, and compares curves by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        /// <summary>
        /// Points starts empty, not null. If Points is set to null on either side, SequenceEqual in
        /// Equals throws ArgumentNullException.
        /// </summary>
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

            // SequenceEqual compares the points pairwise in order through
            // TimeCorrectedGainPointSetup.Equals, so the same points in a different order do not
            // match.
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
