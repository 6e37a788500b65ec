/*
 * Describes one total focusing method context by its identifier, scan and index offsets, a depth
 * interval and a gain offset. Equals matches the identifier exactly and the five doubles within
 * the math helper's default tolerance, and rejects any object whose runtime type differs. Clone
 * returns an independent copy, which the context group clone relies on for each of its contexts.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup.TotalFocusingMethod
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

            return Identifier.Equals(other.Identifier)
                   && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                   && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                   && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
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

            // An exact type check, so a derived instance is never equal through this override.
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
            // Every field is a value type, so the shallow copy shares nothing with the source.
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
