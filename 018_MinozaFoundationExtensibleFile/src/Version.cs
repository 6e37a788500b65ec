using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// Represents a 6-byte structure that defines versions with the following "signature": M.m[DABR]R[QT]r
  /// Where: 
  /// - M is the MAJOR version, used either for retro-compatibility breaks or big features enhancements
  /// - m is the MINOR version, must increment when a new version of a data structure is serialized, or when a data structure changes
  /// - [DABR] is the qualifier
  ///    - D = Developement
  ///    - A = Alpha
  ///    - B = Beta
  ///    - R = Release
  /// - [QT] is the optional qualifier
  ///    - Q = Quality (eg. differential patches)
  ///    - T = Test (discouraged from release)
  /// - [tt] is the TEST VERSION that must exist when the optional qualifier is set to T
  /// - r is the REVISION version, must increment every time a developer adds a new feature in its working area
  /// </summary>
  public struct Version
  {
    /// <summary>
    /// Byte count of the serialized form: Major, Minor, Qualifier, Revision, OptionalAttribute,
    /// OptionalBuild.
    /// </summary>
    internal const int Sizeof = 6;

    /// <summary>
    /// Defines the qualifiers
    /// </summary>
    private static Dictionary<VersionQualifier, string> _qualifierStrings;

    /// <summary>
    /// Defines the optional attributes
    /// </summary>
    private static Dictionary<VersionOptionalAttribute, string> _optionalAttributesStrings;

    private static char[] _separators;

    /// <summary>
    /// Gets/sets the MAJOR version.
    /// </summary>
    public byte Major { get; set; }

    /// <summary>
    /// Gets/Sets the MINOR version.
    /// </summary>
    public byte Minor { get; set; }

    /// <summary>
    /// Gets/Sets the REVISION version qualifier, must be set each time the code is compiled for debug by the developer
    /// </summary>
    public VersionQualifier Qualifier { get; set; }

    /// <summary>
    /// Gets/Sets the REVISION version, must be set each time the code is compiled for debug by the developer
    /// </summary>
    public byte Revision { get; set; }

    /// <summary>
    /// Gets/Sets the additional qualifier for this version
    /// </summary>
    public VersionOptionalAttribute OptionalAttribute { get; set; }

    /// <summary>
    /// Gets/Sets the additional optional data for this version
    /// </summary>
    public byte OptionalBuild { get; set; }

    /// <summary>
    /// The static tables must be built before any ToString or FromString call, which index them by
    /// enum value.
    /// </summary>
    static Version()
		{
      _qualifierStrings = new Dictionary<VersionQualifier, string>
     {
       { VersionQualifier.Developement, "D" },
       { VersionQualifier.Alpha, "A" },
       { VersionQualifier.Beta, "B" },
       { VersionQualifier.Release, "R" },
       { VersionQualifier.UM, "UM" },
     };

      _optionalAttributesStrings = new Dictionary<VersionOptionalAttribute, string>
     {
       { VersionOptionalAttribute.Test, "T"},
       { VersionOptionalAttribute.Qualified, "Q"},
     };

      // One slot for '.' plus the first letter of each qualifier and optional attribute, e.g. 1 +
      // 5 + 2 = 8 characters.
      _separators = new char[1 + _qualifierStrings.Count + _optionalAttributesStrings.Count];
      var i = 0;
      _separators[i++] = '.';
      foreach (var c in _qualifierStrings.Values)
      {
        _separators[i++] = c[0];
      }
      foreach (var c in _optionalAttributesStrings.Values)
      {
        _separators[i++] = c[0];
      }
    }

    internal static Version Create(byte[] buffer)
    {
      var version = new Version();
      FromByteArray(buffer, ref version);

      return version;
    }

    /// <summary>
    /// CTOR: builds a Version using the specified parameters
    /// </summary>
    /// <param name="major"></param>
    /// <param name="minor"></param>
    /// <param name="qualifier"></param>
    /// <param name="revision"></param>
    public Version(byte major, byte minor, VersionQualifier qualifier, byte revision)
      : this(major, minor, qualifier, revision, VersionOptionalAttribute.None, 0)
    {
    }

    public Version(byte major, byte minor, VersionQualifier qualifier, byte revision, VersionOptionalAttribute attribute, byte build)
    {
      Major = major;
      Minor = minor;
      Qualifier = qualifier;
      Revision = revision;
      OptionalAttribute = attribute;
      OptionalBuild = build;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="other"></param>
    public Version(Version other)
    {
      Major = other.Major;
      Minor = other.Minor;
      Qualifier = other.Qualifier;
      Revision = other.Revision;
      OptionalAttribute = other.OptionalAttribute;
      OptionalBuild = other.OptionalBuild;
    }
    public static Version FromString(string versionString)
    {
      // Example: "1.2R3T4" gives major 1, minor 2, Release, revision 3, Test, build 4; "1.2R3"
      // leaves the optional part empty.
      var regex = new Regex("\\A(\\d+)\\.(\\d+)([DABR]|UM)(\\d+)([QT]?)(\\d*)\\z");
      var match = regex.Match(versionString);

      if (!match.Success)
      {
        // A non-matching string gives the default version (all fields zero) rather than throwing.
        return new Version();
      }

      // Digits may exceed 255, in which case byte.Parse throws OverflowException even though the
      // regex matched.
      var major = byte.Parse(match.Groups[1].Value);
      var minor = byte.Parse(match.Groups[2].Value);
      var qualifierString = match.Groups[3].Value;
      var qualifier = _qualifierStrings.First(s => s.Value == qualifierString).Key;
      var revision = byte.Parse(match.Groups[4].Value);

      // Optional
      var attribute = VersionOptionalAttribute.None;
      byte build = 0;
      // The attribute is only read when both its letter and its digits are present; "1.2R3T" drops
      // the T.
      if (match.Groups.Count == 7 && !String.IsNullOrEmpty(match.Groups[5].Value) && !String.IsNullOrEmpty(match.Groups[6].Value))
      {
        var attributeString = match.Groups[5].Value;
        attribute = _optionalAttributesStrings.First(s => s.Value == attributeString).Key;
        build = byte.Parse(match.Groups[6].Value);
      }

      return new Version(major, minor, qualifier, revision, attribute, build);
    }

    public override string ToString()
    {
      // Throws KeyNotFoundException if Qualifier holds a value not in the table, e.g. one read
      // from raw bytes.
      var version = string.Format("{0}.{1}{2}{3}", Major, Minor, _qualifierStrings[Qualifier], Revision);

      if (OptionalAttribute != VersionOptionalAttribute.None)
      {
        version += string.Format("{0}{1}", _optionalAttributesStrings[OptionalAttribute], OptionalBuild);
      }

      return version;
    }

    public override int GetHashCode()
    {
      // XOR of the fields, so different versions like 1.2 and 2.1 with the same rest share a hash
      // code.
      return Major ^ Minor ^ (byte)Qualifier ^ Revision ^ (byte)OptionalAttribute ^ OptionalBuild;
    }

    /// <summary>
    /// Overriden method comparing obj to this.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
      if (obj == null || !(obj is Version))
      {
        return false;
      }
      else
      {
        return Equals((Version)obj);
      }
    }

    public bool Equals(Version other)
    {
      return Major.Equals(other.Major) && Minor.Equals(other.Minor) && Qualifier.Equals(other.Qualifier) && Revision.Equals(other.Revision) &&
                OptionalAttribute.Equals(other.OptionalAttribute) && OptionalBuild.Equals(other.OptionalBuild);
    }

    public static bool operator ==(Version v1, Version v2)
    {
      return v1.Equals(v2);
    }

    public static bool operator !=(Version v1, Version v2)
    {
      return !(v1 == v2);
    }

    /// <summary>
    /// Compares field by field in serialization order: major, minor, qualifier, revision,
    /// attribute, build.
    /// </summary>
    public static bool operator >(Version v1, Version v2)
    {
      if (v1 == v2)
        return false;

      if (v1.Major != v2.Major)
        return v1.Major > v2.Major;

      if (v1.Minor != v2.Minor)
        return v1.Minor > v2.Minor;

      if (v1.Qualifier != v2.Qualifier)
        return (byte)v1.Qualifier > (int)v2.Qualifier;

      if (v1.Revision != v2.Revision)
        return v1.Revision > v2.Revision;

      if (v1.OptionalAttribute != v2.OptionalAttribute)
        return (byte)v1.OptionalAttribute > (int)v2.OptionalAttribute;

      return v1.OptionalBuild > v2.OptionalBuild;
    }

    public static bool operator <(Version v1, Version v2)
    {
      if (v1 == v2)
        return false;

      // After equality is ruled out, not greater means less.
      return !(v1 > v2);
    }

    public static bool operator >=(Version v1, Version v2)
    {
      if (v1 == v2)
        return true;

      return v1 > v2;
    }

    public static bool operator <=(Version v1, Version v2)
    {
      if (v1 == v2)
        return true;

      return v1 < v2;
    }

    internal byte[] ToByteArray()
    {
      var buffer = new byte[] { Major, Minor, (byte)Qualifier, Revision, (byte)OptionalAttribute, OptionalBuild };

      return buffer;
    }

    internal void FromByteArray(byte[] buffer)
    {
      // Fills this struct in place; callers holding a copy see no change.
      FromByteArray(buffer, ref this);
    }

    private static void FromByteArray(byte[] buffer, ref Version version)
    {
      if (buffer == null)
      {
        throw new ArgumentNullException();
      }

      // Longer buffers are accepted and only the first six bytes are read.
      if (buffer.Length < Sizeof)
      {
        throw new ArgumentException(String.Format("Received buffer must be at least {0} bytes long.", Sizeof));
      }

      version.Major = buffer[0];
      version.Minor = buffer[1];
      // Enum values are cast without range checks, so unknown bytes give undefined qualifier or
      // attribute values.
      version.Qualifier = (VersionQualifier)buffer[2];
      version.Revision = buffer[3];
      version.OptionalAttribute = (VersionOptionalAttribute)buffer[4];
      version.OptionalBuild = buffer[5];
    }
  }
}
