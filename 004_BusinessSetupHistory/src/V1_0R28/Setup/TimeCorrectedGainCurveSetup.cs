/*
 * Holds a gain curve index, a synchro flag and an ordered list of gain points, with value
 * equality.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class TimeCorrectedGainCurveSetup : System.IEquatable<TimeCorrectedGainCurveSetup>
    {
        public int TCGIndex;

        public bool IsSynchro;

        /// <summary>
        /// Starts empty. A null Points list on either side makes SequenceEqual throw
        /// ArgumentNullException.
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

            // SequenceEqual uses each point's IEquatable Equals, so points match within tolerance
            // but must be equal in number and order. For example, points (1,2),(3,4) and
            // (3,4),(1,2) differ.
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
    }
}
