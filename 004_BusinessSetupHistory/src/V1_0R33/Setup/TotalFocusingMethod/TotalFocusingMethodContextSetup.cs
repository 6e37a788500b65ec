/*
 * Holds one total focusing method context: an identifier plus scan, index, depth interval and gain
 * offsets. It provides value equality and a copy method.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup.TotalFocusingMethod {
  public class TotalFocusingMethodContextSetup : System.IEquatable<TotalFocusingMethodContextSetup> {
    #region Properties
    public int Identifier;
    public double ScanOffset;
    public double IndexOffset;
    public double DepthOffsetIntervalMin;
    public double DepthOffsetIntervalMax;
    public double GainOffset;
    #endregion

    #region IEquatable
    public bool Equals(TotalFocusingMethodContextSetup other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      // Identifier must match exactly. The five doubles use the default overload of
      // AreApproximatelyEqual.
      return
        Identifier == other.Identifier &&
        Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
        Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
        Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
        Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
        Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
    }

    public override bool Equals(object obj) {
      if (obj == null) {
        return false;
      }

      if (ReferenceEquals(this, obj)) {
        return true;
      }

      // The exact type check rejects instances of derived types.
      if (obj.GetType() != GetType()) {
        return false;
      }

      return Equals((TotalFocusingMethodContextSetup) obj);
    }


    public override int GetHashCode() {
      // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
      return Identifier.GetHashCode();
    }
    #endregion

    /// <summary>
    /// Every field is an int or a double, so MemberwiseClone yields a fully independent copy.
    /// </summary>
    public TotalFocusingMethodContextSetup Clone() {
      return this.MemberwiseClone() as TotalFocusingMethodContextSetup;
    }
  }
}
