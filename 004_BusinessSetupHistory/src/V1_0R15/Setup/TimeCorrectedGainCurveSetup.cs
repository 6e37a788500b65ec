/*
 * Holds a time-corrected gain curve as an ordered list of points, with TCGIndex and the IsSynchro
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R15.Setup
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

            // The two scalars are checked first. Points then compare in list order, so the same
            // points in another order make the curves unequal; each pair compares through
            // TimeCorrectedGainPointSetup.Equals.
            return TCGIndex == other.TCGIndex && IsSynchro == other.IsSynchro && this.Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as TimeCorrectedGainCurveSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
