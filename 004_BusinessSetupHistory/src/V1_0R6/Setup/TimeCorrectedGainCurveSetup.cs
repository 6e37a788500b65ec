using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// Time corrected gain curve setup
    /// </summary>
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        /// <summary>
        /// Index in GroupSetups.TimeCorrectedGainCurves
        /// </summary>
        public int TCGIndex;

        /// <summary>
        /// Raw or synchronized TCG curve
        /// </summary>
        public bool IsSynchro;

        /// <summary>
        /// a list of tcgpoint
        /// </summary>
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();
        
        /// <summary>
        /// Indicates whether the current <see cref="TimeCorrectedGainCurveSetup"/> is equal to another <see cref="TimeCorrectedGainCurveSetup"/>.
        /// </summary>
        /// <param name="other">The <see cref="TimeCorrectedGainCurveSetup"/> to compare with this instance.</param>
        /// <returns>True if the current <see cref="TimeCorrectedGainCurveSetup"/> is equal to another <see cref="TimeCorrectedGainCurveSetup"/>.</returns>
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

            // Points must match one by one in the same order, so the same points reordered compare
            // unequal. SequenceEqual uses TimeCorrectedGainPointSetup's IEquatable Equals, so each
            // point is compared with tolerance. Points starts as an empty list; if it is set to
            // null on either side, SequenceEqual throws ArgumentNullException.
            return TCGIndex == other.TCGIndex && IsSynchro == other.IsSynchro &&
                    Points.SequenceEqual(other.Points);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object.
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns>True if the specified object is equal to the current object.</returns>
        /// <remarks>To be considered equal to another <see cref="TimeCorrectedGainCurveSetup"/>, the two instances must have the same <see cref="TCGIndex"/> and <see cref="IsSynchro"/> and the same <see cref="TimeCorrectedGainPointSetup"/> in the same order
        /// </remarks>
        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainCurveSetup);
        }

        /// <summary>
        /// Gets a hash code for this instance.
        /// </summary>
        /// <returns>A hash code value for this instance.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
