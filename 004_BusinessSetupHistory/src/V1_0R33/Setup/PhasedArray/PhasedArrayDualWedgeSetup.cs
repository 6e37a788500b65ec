/*
 * Describes a dual wedge by its identity strings, damping flag, angles, dimensions, configuration
 * type, velocity and offset. Two wedges are compared field by field.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

namespace BusinessSetupHistory.V1_0R33.Setup.PhasedArray {
  public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup> {
    public string Model;
    public string Serie;
    public string SerialNumber;
    public bool Damping;
    public double Angle;
    public double RoofAngle;
    public double SquintAngle;
    public double Height;
    public double Length;
    public double Width;
    public double TransducerSeparation;
    public ProbeConfigurationType ConfigurationType;
    public double Velocity;
    public PhasedArrayWedgeOffsetSetup Offset;

    public bool Equals(PhasedArrayDualWedgeSetup other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      // The static object.Equals calls check for null first and then use the overridden Equals of
      // the strings, the enum and Offset. As a result, two null Models or Offsets match, but a
      // null on only one side does not. The eight doubles are compared with a 1e-14 argument.
      return Equals(this.Model, other.Model) &&
             Equals(this.Serie, other.Serie) &&
             Equals(this.SerialNumber, other.SerialNumber) &&
             Damping == other.Damping &&
             Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
             Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14) &&
             Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14) &&
             Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
             Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
             Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
             Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14) &&
             Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
             Equals(ConfigurationType, other.ConfigurationType) &&
             Equals(Offset, other.Offset);
    }

    /// <summary>
    /// Null and other types give false.
    /// </summary>
    public override bool Equals(object obj) {
      var otherWedgeSetup = obj as PhasedArrayDualWedgeSetup;
      return otherWedgeSetup != null && Equals(otherWedgeSetup);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
  }
}
