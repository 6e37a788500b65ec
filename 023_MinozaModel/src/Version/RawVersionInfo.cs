/*
 * Holds version numbers as four integers plus a product version string. The constructor sets them
 * once and stores them as given, without parsing or checking them against each other.
 */
namespace Minoza.Model.Version
{
    public sealed class RawVersionInfo
    {
        public RawVersionInfo(int major, int minor, int build, int revision, string productVersion)
        {
            MajorVersion = major;
            MinorVersion = minor;
            BuildVersion = build;
            RevisionVersion = revision;
            ProductVersion = productVersion;
        }

        public int MajorVersion { get; }

        public int MinorVersion { get; }

        public int BuildVersion { get; }

        public int RevisionVersion { get; }

        public string ProductVersion { get; }
    }
}
