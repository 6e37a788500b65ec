/*
 * Describes one time-corrected gain curve by index, a synchro flag and an ordered list of gain
 * points, and compares two curves by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R5.Setup
{
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        #region Descriptors
        public int TCGIndex;
        public bool IsSynchro;
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();
        #endregion

        #region Public methods
        public bool Equals(TimeCorrectedGainCurveSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // SequenceEqual needs the same count and pairwise-equal points in the same order,
            // using each point's Equals. It throws ArgumentNullException if either Points list is
            // null.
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
        #endregion
    }
}
