using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// One gain curve, identified by its index and its synchro flag.
    /// </summary>
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        /// <summary>
        /// Identifier of the curve, correspond to the tabs in UI
        /// </summary>
        public int TCGIndex;
        /// <summary>
        /// Specifies if the curve is from the synchro menu or other in which case it is gate-related
        /// </summary>
        public bool IsSynchro;

        /// <summary>
        /// List of points [x;y] in the TCG
        /// </summary>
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

            // Points compare in order, with tolerance per point. Counts must match, and the same
            // points in another order count as a change.
            return TCGIndex == other.TCGIndex && 
                   IsSynchro == other.IsSynchro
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
