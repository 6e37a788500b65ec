/*
 * Describes a time-corrected gain curve as an indexed, optionally synchronized list of time and
 * gain points, with value equality for both curves and points. Two curves are equal when the
 * index, the sync flag and the point list match in order. SequenceEqual checks each pair of points
 * with the point's Equals, which compares Time and Gain through Comparison.AreApproximatelyEqual
 * without an explicit tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Time corrected gain curve setup history.
    /// </summary>
    [Serializable]
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        /// <summary>
        /// Points are compared in list order, so the same points stored in a different order make
        /// the curves unequal. A null list makes Equals throw from SequenceEqual.
        /// </summary>
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();
        public int TCGIndex;

        /// <summary>
        /// Indicates whether this curve is synchronized with all the TCG curves or is independent.
        /// </summary>
        public bool IsSynchro;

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

            return
                TCGIndex == other.TCGIndex &&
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

    /// <summary>
    /// Time corrected gain curve point setup history.
    /// </summary>
    [Serializable]
    public class TimeCorrectedGainPointSetup : IEquatable<TimeCorrectedGainPointSetup>
    {
        public double Time;
        public double Gain;

        /// <inheritdoc />
        public bool Equals(TimeCorrectedGainPointSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // No tolerance argument is passed here, unlike the 1e-14 that most other setups use,
            // so the result depends on what this two-argument form of
            // Comparison.AreApproximatelyEqual applies.
            return
                Comparison.AreApproximatelyEqual(Time, other.Time) &&
                Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
