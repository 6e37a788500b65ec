using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R27.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R27.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Scan offset
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Index offset
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Depth Offset interval minimum
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// Depth Offset interval maximum
        /// </summary>
        public double DepthOffsetIntervalMax;

        /// <summary>
        /// Gain offset
        /// </summary>
        public double GainOffset;


        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                // As the reference is the same, we already know the 2 objects are equal
                return true;
            }

            // Identifier is compared exactly, and the five offsets use Comparison's default
            // tolerance.
            return Identifier == other.Identifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        public TotalFocusingMethodContextSetup Clone()
        {
            // All fields are value types, so the memberwise copy is fully independent of the
            // source.
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
