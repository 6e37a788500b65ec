using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Per-context offsets of a total focusing method group. It holds only value-type fields, so a
    /// memberwise copy is a full copy.
    /// </summary>
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        /// <summary>A numerical value that is good to identify the setup context in a collection.</summary>
        /// <seealso cref="int"/>
        public int Identifier;

        /// <summary>The value in millimeter of the acoustic axis intersection with the inspected surface at the beginning of the index axis transducer translation.</summary>
        /// <seealso cref="double"/>
        public double ScanOffset;

        /// <summary>Indicates the intervals origins where the focal law setups entails.<b>measured in millimeter</b>.</summary>
        /// <seealso cref="double"/>
        public double IndexOffset;

        /// <summary>The value giving in millimeter the minimum beam point on the acoustic axis concerned by total focusing method super calculation.</summary>
        /// <seealso cref="double"/>
        public double DepthOffsetIntervalMin;

        /// <summary>The value giving in millimeter the maximum beam point on the acoustic axis concerned by total focusing method super calculation.</summary>
        /// <seealso cref="double"/>
        public double DepthOffsetIntervalMax;

        /// <summary>The value giving the gain offset in decibels to apply on the total focusing method echoes.</summary>
        /// <seealso cref="double"/>
        public double GainOffset;
        
        /// <summary>
        /// Identifier must match exactly. All offsets and the gain offset compare with the
        /// library's default tolerance, not an exact bit match.
        /// </summary>
        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if( other == null ) return false;
            if( ReferenceEquals(this, other) ) return true;
            return this.Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(this.ScanOffset, other.ScanOffset)
                   && Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset)
                   && Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                   && Comparison.AreApproximatelyEqual(this.GainOffset, other.GainOffset);
        }

        public override bool Equals(object obj)
        {
            if( obj == null ) return false;
            if( ReferenceEquals(this, obj) ) return true;
            // An exact type match is required, so a derived instance never equals a base instance.
            if( obj.GetType() != this.GetType() ) return false;
            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        /// <summary>
        /// No reference fields exist, so this shallow copy shares nothing with the source.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return this.MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
