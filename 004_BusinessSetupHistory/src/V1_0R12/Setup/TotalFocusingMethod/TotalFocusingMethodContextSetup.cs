/*
 * Holds one total focusing context: its identifier, scan and index offsets, a depth interval and a
 * gain offset. Clone copies it, Equals matches Identifier exactly and the five doubles with the
 * library's default tolerance, and the hash uses Identifier alone.
 */
using System;
using System.Diagnostics;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R12.Setup.TotalFocusingMethod
{
    [DebuggerDisplay("Identifier = {Identifier}")]
    [Setup("BusinessSetupHistory", "CND.TOTALFOCUS.CONTEXT", "TotalFocusingMethod")]
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;

        public double ScanOffset;

        public double IndexOffset;

        public double DepthOffsetIntervalMin;

        public double DepthOffsetIntervalMax;

        public double GainOffset;

        public TotalFocusingMethodContextSetup Clone()
        {
            // Every field is a value type, so this shallow copy shares nothing with the source;
            // TotalFocusingMethodContextGroupSetups.Clone calls it to duplicate each context.
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }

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

            // Identifier is checked first and exactly, so contexts with different identifiers
            // differ whatever their offsets.
            return Identifier == other.Identifier && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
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

            // Exact type match: an instance of a subclass is never equal to a base instance
            // through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextSetup) obj);
        }

        public override int GetHashCode()
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
            // ReSharper restore NonReadonlyMemberInGetHashCode
        }
    }
}
