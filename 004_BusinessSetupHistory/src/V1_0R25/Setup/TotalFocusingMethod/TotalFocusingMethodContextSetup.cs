/*
 * Holds one TFM context's identifier and its scan, index, depth interval and gain offsets, with
 * value equality and a copy method. Identifier must match exactly, while the five doubles are
 * compared with the two-argument overload of Comparison. The context group setup copies each of
 * its contexts through Clone.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R25.Setup.TotalFocusingMethod
{
    /// <summary>
    /// A context setup of the TFM FrameGrabber.
    /// </summary>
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
                return false;

            if (ReferenceEquals(this, other))
                return true;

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

            // The runtime types must match exactly, so a derived-class instance never equals a
            // base instance here, even when all fields match.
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
            // MemberwiseClone copies every field shown here by value, since all are int or double,
            // so the clone can be changed without affecting the source.
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
