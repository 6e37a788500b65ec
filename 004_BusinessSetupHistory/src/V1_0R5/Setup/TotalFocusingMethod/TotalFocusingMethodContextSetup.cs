/*
 * Describes one total focusing method context by identifier, scan and index offset, depth interval
 * and gain offset, and compares two contexts by value. Equals(object) accepts only this exact
 * type, and Clone returns an independent copy.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R5.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        #region Descriptors
        public int Identifier;
        public double ScanOffset;
        public double IndexOffset;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalMax;
        public double GainOffset;
        #endregion

        #region Public methods
        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Identifier must match exactly. The five doubles use Comparison.AreApproximatelyEqual
            // without a tolerance argument, and the first mismatch stops the comparison.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                   && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                   && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Equals(object) rejects a subclass instance because the runtime types must match.
            if (obj.GetType() != GetType())
                return false;

            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        /// <summary>
        /// Only Identifier is hashed, since Equals compares the doubles within a tolerance.
        /// </summary>
        public override int GetHashCode()
        {
            return Identifier.GetHashCode();
        }

        /// <summary>
        /// All fields are values, so MemberwiseClone yields a copy that shares nothing with the
        /// source. The context group's Clone relies on this for its contexts.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
        #endregion
    }
}
