/*
 * Describes a phased-array wedge by its model strings, geometry, pocket depth, velocity and
 * offsets. It compares two wedges with a 1e-14 tolerance on every double.
 */
using System;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.PhasedArray;

[XmlImplementsMultiInheritance]
public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
{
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

    public bool Equals(PhasedArrayWedgeSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // The strings and the offset go through the static object.Equals, so each may be null on
        // either side. Non-null strings then compare ordinally, and the offset falls to
        // PhasedArrayWedgeOffsetSetup with its default tolerance.
        return Equals(Model, other.Model)
               && Equals(Serie, other.Serie)
               && Equals(SerialNumber, other.SerialNumber)
               && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
               && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
               && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
               && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
               && Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14)
               && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
               && Equals(Offset, other.Offset);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as PhasedArrayWedgeSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
