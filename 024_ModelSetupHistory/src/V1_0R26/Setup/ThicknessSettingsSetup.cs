/*
 * Holds a minimum and maximum thickness plus an optional thickness source. The two bounds are
 * compared approximately and the source by value.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R26.Setup
{
  public class ThicknessSettingsSetup
  {
    public double MinimumThickness;
    public double MaximumThickness;
    public ThicknessSourceSetup ThicknessSource;

    public bool Equals(ThicknessSettingsSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // With the null test below, this lets two null sources match. A null source never matches a
      // non-null one in either direction, because ThicknessSourceSetup.Equals returns false for
      // null.
      if (ThicknessSource == null && other.ThicknessSource != null)
      {
        return false;
      }

      // The bounds go through Comparison.AreApproximatelyEqual rather than exact equality.
      return Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness) &&
        Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness) &&
        (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((ThicknessSettingsSetup)obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // The hash covers only the two bounds and leaves out ThicknessSource.
        var hashCode = MinimumThickness.GetHashCode();
        hashCode = (hashCode * 397) ^ MaximumThickness.GetHashCode();
        return hashCode;
      }
    }

    public ThicknessSettingsSetup Clone()
    {
      // The source is cloned when present, so the copy never shares it with the original.
      return new ThicknessSettingsSetup
      {
        MinimumThickness = MinimumThickness, MaximumThickness = MaximumThickness,
        ThicknessSource = ThicknessSource?.Clone()
      };
    }
  }
}
