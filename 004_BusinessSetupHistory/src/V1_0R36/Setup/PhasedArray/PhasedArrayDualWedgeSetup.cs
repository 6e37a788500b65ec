/*
 * Describes a dual wedge through identifying strings, a damping flag, three angles, dimensions,
 * transducer separation, sound velocity, a probe configuration type and a nested offset setup.
 * Equals compares the strings and the flag exactly, compares all eight doubles within 1E-14, and
 * then compares the enum and the offset.
 */
using System;
using BusinessSetupHistory.V1_0R36.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup.PhasedArray
{
  public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
  {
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

    public bool Equals(PhasedArrayDualWedgeSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // The static object.Equals used for the strings treats two nulls as equal and a single null
      // as unequal. Non-null strings compare ordinally and case-sensitively.
      return Equals(Model, other.Model)
             && Equals(Serie, other.Serie)
             && Equals(SerialNumber, other.SerialNumber)
             && Damping == other.Damping
             && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1E-14)
             && Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1E-14)
             && Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1E-14)
             && Comparison.AreApproximatelyEqual(Height, other.Height, 1E-14)
             && Comparison.AreApproximatelyEqual(Length, other.Length, 1E-14)
             && Comparison.AreApproximatelyEqual(Width, other.Width, 1E-14)
             && Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1E-14)
             && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1E-14)
             && Equals(ConfigurationType, other.ConfigurationType)
             && Equals(Offset, other.Offset);
    }

    public override bool Equals(object obj)
    {
      var o = obj as PhasedArrayDualWedgeSetup;
      return o != null && Equals(o);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
