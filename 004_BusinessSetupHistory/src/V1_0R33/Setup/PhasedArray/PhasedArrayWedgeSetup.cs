/*
 * Describes a single wedge by its identity strings, angle, dimensions, pocket depth, velocity and
 * offset, and compares wedges field by field.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup.PhasedArray {
  public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup> {
    public string Model;
    public string Serie;
    public string SerialNumber;
    public double Angle;
    public double Height;
    public double Length;
    public double Width;
    public double PocketDepth;
    public double Velocity;
    public PhasedArrayWedgeOffsetSetup Offset;

    public bool Equals(PhasedArrayWedgeSetup other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      // The strings and Offset use static object.Equals, so two nulls match and one null does not.
      // The six doubles use a 1e-14 argument.
      return Equals(this.Model, other.Model) &&
             Equals(this.Serie, other.Serie) &&
             Equals(this.SerialNumber, other.SerialNumber) &&
             Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
             Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
             Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
             Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
             Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14) &&
             Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
             Equals(Offset, other.Offset);
    }

    public override bool Equals(object obj) {
      var otherWedgeSetup = obj as PhasedArrayWedgeSetup;
      return otherWedgeSetup != null && Equals(otherWedgeSetup);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
  }
}
