using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Correction du gain en fonction du temps.
    /// </summary>
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        /// <summary>
        /// Index de la courbe.
        /// </summary>
        public int TCGIndex;
        
        /// <summary>
        /// Si la courbe est maitresse.
        /// </summary>
        public bool IsSynchro;

        /// <summary>
        /// Points constituant la courbe.
        /// </summary>
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();

        /// <inheritdoc />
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

            // Point order matters. SequenceEqual compares position by position with each point's
            // Equals, so the same points in another order differ. Points must be non-null on both
            // sides, or SequenceEqual throws.
            return TCGIndex == other.TCGIndex &&
                   IsSynchro == other.IsSynchro &&
                   Points.SequenceEqual(other.Points);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainCurveSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
