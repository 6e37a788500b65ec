/*
 * Holds a four-part version: major, minor, build type and build number. It offers field-by-field
 * equality, a copy constructor and a compact text form.
 */
using System;

namespace ModelSetupHistory.V1_0R26.Setup
{
  public class Version : IEquatable<Version>
  {
    public enum BuildType
    {
      D = 0,
      A = 1,
      B = 2,
      R = 3
    }

    public byte Major;
    public byte Minor;
    public BuildType Type;
    public byte Build;

    public Version() { }

    /// <summary>
    /// other must be non-null, because reading its fields otherwise throws NullReferenceException.
    /// </summary>
    public Version(Version other)
    {
      Major = other.Major;
      Minor = other.Minor;
      Type = other.Type;
      Build = other.Build;
    }

    public Version Clone() { return new Version(this); }

    /// <summary>
    /// XOR lets values cancel out: Major 1, Minor 1, Type D (0) and Build 0 hash to 0.
    /// </summary>
    public override int GetHashCode() { return Major ^ Minor ^ (int)Type ^ Build; }
    public override bool Equals(object other) { return Equals(other as Version); }

    public bool Equals(Version version)
    {
      if (version == null)
      {
        return false;
      }

      if (ReferenceEquals(this, version))
      {
        return true;
      }

      return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
    }

    /// <summary>
    /// Example: Major 2, Minor 3, Type B and Build 5 render as V2_3B5.
    /// </summary>
    public override string ToString() { return $"V{Major}_{Minor}{Type}{Build}"; }
  }
}
