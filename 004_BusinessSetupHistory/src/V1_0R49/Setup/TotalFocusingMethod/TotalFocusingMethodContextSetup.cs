/*
 * Describes one total focusing method context: its Identifier, scan, index and depth offsets, gain
 * offset and sizing curve. The group setup keeps a list of these, compares them in order through
 * Equals and copies them with Clone when the group is cloned.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R49.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;
        public double ScanOffset;
        public double IndexOffset;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalMax;
        public double GainOffset;
        /// <summary>
        /// SizingCurve is created with each instance, so a new context already has a curve to
        /// compare and clone.
        /// </summary>
        public SizingCurveSetup SizingCurve = new SizingCurveSetup();

        #region Equality Members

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

            // The five doubles match within Comparison's default tolerance. The sizing curves go
            // through static object.Equals, so two null curves match.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                   && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                   && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset)
                   && Equals(SizingCurve, other.SizingCurve);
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

            // Derived-type instances never equal a base instance through this overload.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextSetup) obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        #endregion

        /// <summary>
        /// This is a shallow copy, except that the clone gets its own copy of the SizingCurve.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            // MemberwiseClone copies Identifier and the doubles by value, leaving SizingCurve as
            // the only shared reference, which the next line replaces.
            var clone = MemberwiseClone() as TotalFocusingMethodContextSetup;
            clone.SizingCurve = SizingCurve?.Clone();
            return clone;
        }
    }
}
