using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Context setup to configure Total Focusing Method.
    /// </summary>
    /// <seealso cref="System.IEquatable{BusinessSetupHistory.V1_0R13.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup}" />
    public class TotalFocusingMethodContextSetup : System.IEquatable<TotalFocusingMethodContextSetup>
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Gets or sets the scan offset.
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Gets or sets the index offset.
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Gets or sets the depth offset interval minimum.
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// Gets or sets the depth offset interval maximum.
        /// </summary>
        public double DepthOffsetIntervalMax;

        /// <summary>
        /// Gets or sets the gain offset.
        /// </summary>
        public double GainOffset;

        /// <summary>
        /// Identifier must match exactly. The five offsets use the library's default tolerance.
        /// </summary>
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

            return
                Identifier == other.Identifier &&
                Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
                Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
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

            return obj.GetType() == GetType() && Equals((TotalFocusingMethodContextSetup)obj);
        }

        /// <summary>
        /// Only Identifier is hashed, since Equals compares the doubles within a tolerance.
        /// </summary>
        public override int GetHashCode()
        {
            return Identifier.GetHashCode();
        }

        public TotalFocusingMethodContextSetup Clone()
        {
            // A memberwise copy is a full copy here, because every field is an int or a double.
            return this.MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
