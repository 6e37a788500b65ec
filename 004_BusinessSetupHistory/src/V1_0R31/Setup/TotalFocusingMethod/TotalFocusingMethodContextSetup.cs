/*
 * Holds one total focusing method context: an integer identifier plus scan, index, depth-interval
 * and gain offsets. Equality compares the identifier exactly and the doubles through the
 * two-argument Comparison.AreApproximatelyEqual. Clone gives an independent copy.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R31.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;
        public double ScanOffset;
        public double IndexOffset;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalMax;
        public double GainOffset;

        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (Identifier == other.Identifier
                    && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                    && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                    && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                    && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                    && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact runtime type match is required, so an instance of a derived type never
            // equals a base instance here, even with identical fields.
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

        /// <summary>
        /// MemberwiseClone copies every field, and all six are value types, so the clone shares
        /// nothing with the original. The as cast never yields null because MemberwiseClone keeps
        /// the runtime type.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
