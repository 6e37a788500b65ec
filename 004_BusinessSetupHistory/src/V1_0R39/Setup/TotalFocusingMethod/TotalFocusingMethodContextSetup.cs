/*
 * Describes a total focusing method context: an integer identifier plus scan, index and gain
 * offsets and a depth offset interval. Equality needs the identifier to match exactly and the five
 * doubles to match through Comparison.AreApproximatelyEqual at its default tolerance, while the
 * hash uses the identifier alone. Clone returns a memberwise copy.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        #region Public Methods
        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return (Identifier == other.Identifier)
                   && (Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset))
                   && (Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset))
                   && (Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin))
                   && (Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax))
                   && (Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // This is an exact runtime type check, so through this overload a derived instance
            // never equals a base instance, unlike the as-casts in the other setups.
            if (obj.GetType() != GetType())
                return false;

            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        public TotalFocusingMethodContextSetup Clone()
        {
            // Every field is a value type, so the memberwise copy shares nothing with the
            // original, and changes to either stay separate.
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }

        #endregion

        #region Public Fields
        public int Identifier;
        public double ScanOffset;
        public double IndexOffset;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalMax;
        public double GainOffset;
        #endregion
    }
}
