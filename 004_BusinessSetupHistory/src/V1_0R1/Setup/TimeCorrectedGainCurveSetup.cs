/*
 * Holds a time corrected gain curve as an ordered list of points, plus an index and a synchro
 * flag, with value equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R1.Setup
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
