using System;

namespace BusinessSetupHistory.V1_0R36.Setup
{
  public class Version : IEquatable<Version>
  {
    public byte Major;
    public byte Minor;
    public BuildType Type;
    public byte Build;

    public enum BuildType
    {
      D, // In the format: Vm_nD, where isDebug
      A, // In the format: Vm_nAi, where isDevelopmentAlphaVersion and i is a literal for the alpha version number (i.e A1, A2, A3, ...)
      B, // In the format: Vm_nBj, where isBetaVersion and j  is the ReleaseCandidate version (i.e B1, B2, ...)
      R  // In the format: Vm_nR , where isReleaseVersion
    }

    public Version()
    {
    }

    /// <summary>
    /// other must not be null. All four fields are bytes or an enum, so the copy is independent.
    /// </summary>
    public Version(Version other)
    {
      Major = other.Major;
      Minor = other.Minor;
      Type = other.Type;
      Build = other.Build;
    }

    public override int GetHashCode()
    {
      // XOR ignores order. For Major 1, Minor 0, R (3), Build 36 the hash is 1^0^3^36 = 38, and
      // swapping Major and Minor gives the same hash.
      return Major ^ Minor ^ (int)Type ^ Build;
    }

    public override bool Equals(object other)
    {
      return Equals(other as Version);
    }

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

      return Major == version.Major && Minor == version.Minor && Type == version.Type
        && Build == version.Build;
    }

    public override string ToString()
    {
      // Type prints as its enum name, so Major 1, Minor 0, R, Build 36 gives "V1_0R36".
      return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
    }
  }
}
