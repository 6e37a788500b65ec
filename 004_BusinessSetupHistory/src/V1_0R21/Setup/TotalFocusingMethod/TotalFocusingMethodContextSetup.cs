using System;

namespace BusinessSetupHistory.V1_0R21.Setup.TotalFocusingMethod
{
    /// <summary>
    /// One context within a group: offsets on the scan, index and depth axes plus a gain offset,
    /// identified by Identifier.
    /// </summary>
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        #region Public methods               
        #region IEquatable<TotalFocusingMethodContextSetup> implementation
        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Identifier must match exactly. The five doubles use the default tolerance of
            // Comparison.AreApproximatelyEqual.
            return Identifier == other.Identifier
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means derived instances never compare equal to this type.
            if (obj.GetType() != GetType()) return false;
            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        /// <summary>
        /// Every field is a value type, so the memberwise copy is complete.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
        #endregion

        #endregion
        #region Public properties and fields                 
        // Gets or sets an identifier which refers to the context setup
        public int Identifier;

        // Gets or sets an offset in ㎜ which is applied to the total focusing method plane scan axis
        public double ScanOffset;                       

        // Gets or sets an offset in ㎜ which is applied to the total focusing method plane index axis
        public double IndexOffset;                      

        // Gets or sets the minimal value in ㎜ of the depth offset interval for the context
        public double DepthOffsetIntervalMin;           
        
        // Gets or sets the maximal value in ㎜ of the depth offset interval for the context
        public double DepthOffsetIntervalMax;           
        
        // Gets or sets an offset in dB which is applied to the total focusing method gain
        public double GainOffset;                       
        #endregion
    }
}
