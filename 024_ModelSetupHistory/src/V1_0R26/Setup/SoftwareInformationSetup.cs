/*
 * Records an application's ID, name and four version numbers, and compares, hashes and copies all
 * six fields by value.
 */
using System;
using ModelSetupHistory.V1_0R26.Setup.Enums;

namespace ModelSetupHistory.V1_0R26.Setup
{
  public class SoftwareInformationSetup : IEquatable<SoftwareInformationSetup>
  {
    public ApplicationType ApplicationId;
    public string ApplicationName = "";
    public int MajorVersion;
    public int MinorVersion;
    public int RevisionVersion;
    public int BuildVersion;

    public bool Equals(SoftwareInformationSetup other)
    {
      if (other == null)
      {
        return false;
      }

      // There is no reference shortcut. ApplicationName is compared with string ==, which is
      // ordinal and case-sensitive and treats two null names as equal.
      return ApplicationId == other.ApplicationId && ApplicationName == other.ApplicationName &&
             MajorVersion == other.MajorVersion && MinorVersion == other.MinorVersion &&
             RevisionVersion == other.RevisionVersion && BuildVersion == other.BuildVersion;
    }

    public override bool Equals(object other) { return Equals(other as SoftwareInformationSetup); }
    public override int GetHashCode()
    {
      unchecked
      {
        int hash = ApplicationId.GetHashCode();
        // Multiplication binds tighter than ^, so each step computes (hash * 397) ^ next. A null
        // name adds 0, which fits Equals treating two null names as equal.
        hash = hash * 397 ^ (ApplicationName != null ? ApplicationName.GetHashCode() : 0);
        hash = hash * 397 ^ MajorVersion;
        hash = hash * 397 ^ MinorVersion;
        hash = hash * 397 ^ RevisionVersion;
        hash = hash * 397 ^ BuildVersion;
        return hash;
      }
    }

    public SoftwareInformationSetup Clone() => new SoftwareInformationSetup
    {
      ApplicationId = ApplicationId,
      ApplicationName = ApplicationName,
      MajorVersion = MajorVersion,
      MinorVersion = MinorVersion,
      RevisionVersion = RevisionVersion,
      BuildVersion = BuildVersion
    };
  }
}
