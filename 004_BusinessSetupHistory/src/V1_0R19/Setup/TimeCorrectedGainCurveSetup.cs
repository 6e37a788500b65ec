/*
 * Holds a time-corrected gain curve as a list of points plus its table index and a synchro flag,
 * and compares two curves by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    /// <summary>
    /// Inspection setup raw data: TimeCorrectedGainCurveSetup
    /// </summary>
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();

        /// <summary>
        /// Index of this tcg in acquisition setup table.
        /// </summary>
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

            // Points are compared in list order through TimeCorrectedGainPointSetup.Equals, so the
            // same points in another order, or a different count, make the curves unequal; Points
            // must be non-null on both sides.
            return this.TCGIndex == other.TCGIndex && this.IsSynchro == other.IsSynchro && Points.SequenceEqual(other.Points);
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
