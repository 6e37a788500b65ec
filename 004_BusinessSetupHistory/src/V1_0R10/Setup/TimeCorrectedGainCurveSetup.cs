/*
 * Holds a time-corrected gain curve as an ordered list of points, with a curve index and a synchro
 * flag, and defines value equality over them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;

namespace BusinessSetupHistory.V1_0R10.Setup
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
            // SequenceEqual needs both Points lists to be non-null and throws otherwise. It pairs
            // points in order through TimeCorrectedGainPointSetup.Equals, so the same points in a
            // different order make the curves unequal.
            return TCGIndex == other.TCGIndex && IsSynchro == other.IsSynchro && Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj) => Equals(obj as TimeCorrectedGainCurveSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
