/*
 * Describes a software version as raw numeric parts, a full version string, a displayable string
 * and flags for its build type. Instances come only from the three factories, which read a file's
 * version resource, a stored setup or a bare string. The build-type flags come from
 * case-insensitive searches of the full string for markers such as "-beta.". The development flag
 * also holds for an empty string or one that starts with the development prefix. For file versions
 * the full string is rebuilt as "major.minor.build-type.private", unless the product version
 * already carries an alpha, beta or rc marker.
 */
using System.Diagnostics;
using Minoza.Model.Setup;

namespace Minoza.Model.Version
{
    public sealed class VersionInformation : IVersionInformation
    {
        /// <summary>
        /// A version string beginning with this prefix counts as a development build, whatever
        /// markers follow.
        /// </summary>
        private const string DevelopmentVersionPrefix = "1.0.0.";
        private const string DevelopmentBuildTypeName = "development";
        private const string AlphaBuildTypeName = "alpha";
        private const string BetaBuildTypeName = "beta";
        private const string ReleaseCandidateBuildTypeName = "rc";
        private const string ReleaseBuildTypeName = "release";

        public RawVersionInfo RawVersion { get; private set; }
        public string FullSoftwareVersion { get; private set; }
        public string DisplayableSoftwareVersion { get; private set; }
        public bool IsAlphaVersion { get; private set; }
        public bool IsBetaVersion { get; private set; }
        public bool IsReleaseCandidateVersion { get; private set; }
        public bool IsDevelopmentVersion { get; private set; }
        public bool IsStableVersion { get; private set; }

        private VersionInformation()
        {
            //Do not use to prevent dummy information
        }

        /// <summary>
        /// The flags are computed from the normalized full string, so a plain product version first
        /// gains a release or development marker and then tests as stable or development.
        /// </summary>
        public static VersionInformation FromFileVersionInfo(FileVersionInfo fileVersionInfo)
        {
            var fullSoftwareVersionString = GetFullSoftwareVersion(fileVersionInfo);

            var versionInfo = new VersionInformation
                              {
                                  RawVersion = new RawVersionInfo(fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart,
                                                                  fileVersionInfo.FileBuildPart, fileVersionInfo.FilePrivatePart,
                                                                  fileVersionInfo.ProductVersion),
                                  FullSoftwareVersion = fullSoftwareVersionString,
                                  DisplayableSoftwareVersion = GetDisplayableSoftwareVersion(fileVersionInfo.ProductVersion),
                                  IsDevelopmentVersion = IsDevelopmentVersionString(fullSoftwareVersionString),
                                  IsAlphaVersion = IsAlphaVersionString(fullSoftwareVersionString),
                                  IsBetaVersion = IsBetaVersionString(fullSoftwareVersionString),
                                  IsReleaseCandidateVersion = IsReleaseCandidateVersionString(fullSoftwareVersionString),
                                  IsStableVersion = IsReleaseVersionString(fullSoftwareVersionString)
                              };
            return versionInfo;
        }

        /// <summary>
        /// A setup supplies no product version, so the raw version carries null for it and the
        /// displayable string is the stored full string unchanged.
        /// </summary>
        public static VersionInformation FromSoftwareInformationSetup(SoftwareInformationSetup softwareInformationSetup)
        {
            var versionInfo = new VersionInformation
                              {
                                  RawVersion = new RawVersionInfo(softwareInformationSetup.MajorVersion, softwareInformationSetup.MinorVersion,
                                                                  softwareInformationSetup.BuildVersion, softwareInformationSetup.RevisionVersion,
                                                                  null),
                                  FullSoftwareVersion = softwareInformationSetup.FullSoftwareVersion,
                                  DisplayableSoftwareVersion = softwareInformationSetup.FullSoftwareVersion,
                                  IsDevelopmentVersion = IsDevelopmentVersionString(softwareInformationSetup.FullSoftwareVersion),
                                  IsAlphaVersion = IsAlphaVersionString(softwareInformationSetup.FullSoftwareVersion),
                                  IsBetaVersion = IsBetaVersionString(softwareInformationSetup.FullSoftwareVersion),
                                  IsReleaseCandidateVersion = IsReleaseCandidateVersionString(softwareInformationSetup.FullSoftwareVersion),
                                  IsStableVersion = IsReleaseVersionString(softwareInformationSetup.FullSoftwareVersion)
                              };
            return versionInfo;
        }

        /// <summary>
        /// RawVersion stays null on instances made here.
        /// </summary>
        public static VersionInformation FromFullSoftwareVersionString(string fullSoftwareVersion)
        {
            var versionInfo = new VersionInformation
                              {
                                  FullSoftwareVersion = fullSoftwareVersion,
                                  DisplayableSoftwareVersion = fullSoftwareVersion,
                                  IsDevelopmentVersion = IsDevelopmentVersionString(fullSoftwareVersion),
                                  IsAlphaVersion = IsAlphaVersionString(fullSoftwareVersion),
                                  IsBetaVersion = IsBetaVersionString(fullSoftwareVersion),
                                  IsReleaseCandidateVersion = IsReleaseCandidateVersionString(fullSoftwareVersion),
                                  IsStableVersion = IsReleaseVersionString(fullSoftwareVersion)
                              };
            return versionInfo;
        }

        private static string GetDisplayableSoftwareVersion(string productVersion)
        {
            int firstDashIndex = productVersion.IndexOf('-');
            int lastDotIndex = productVersion.LastIndexOf('.');

            if (firstDashIndex >= 0)
            {
                return productVersion.Substring(0, lastDotIndex).Replace('-', ' ') + " " + productVersion.Substring(lastDotIndex + 1);
            }
            
            return productVersion.Substring(0, lastDotIndex);
        }

        private static string GetFullSoftwareVersion(FileVersionInfo fileVersionInfo)
        {
            // Development is tested first, so a product version that is empty or starts with the
            // prefix is always reformatted as development, even if it also contains another
            // marker.
            if (IsDevelopmentVersionString(fileVersionInfo.ProductVersion) == true)
            {
                return FormatFullSoftwareVersion(fileVersionInfo, DevelopmentBuildTypeName);
            }
            
            if (IsAlphaVersionString(fileVersionInfo.ProductVersion) == true ||
                IsBetaVersionString(fileVersionInfo.ProductVersion) == true ||
                IsReleaseCandidateVersionString(fileVersionInfo.ProductVersion) == true)
            {
                // Pre-release product versions are kept verbatim, since they already use the
                // marker form the flag checks search for.
                return fileVersionInfo.ProductVersion;
            }

            return FormatFullSoftwareVersion(fileVersionInfo, ReleaseBuildTypeName);
        }

        private static string FormatFullSoftwareVersion(FileVersionInfo fileVersionInfo, string buildTypeName)
        {
            return $"{fileVersionInfo.FileMajorPart}.{fileVersionInfo.FileMinorPart}.{fileVersionInfo.FileBuildPart}-{buildTypeName}.{fileVersionInfo.FilePrivatePart}";
        }

        private static bool IsDevelopmentVersionString(string versionString)
        {
            // Null or empty counts as development, whereas the other checks return false for null.
            return string.IsNullOrEmpty(versionString) ||
                   versionString.StartsWith(DevelopmentVersionPrefix, System.StringComparison.OrdinalIgnoreCase) ||
                   versionString.IndexOf($"-{DevelopmentBuildTypeName}.", System.StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static bool IsAlphaVersionString(string versionString)
        {
            // For a null string, comparing the lifted null int with 0 gives false, so a missing
            // string is never alpha; the beta, rc and release checks behave the same way.
            return versionString?.IndexOf($"-{AlphaBuildTypeName}.", System.StringComparison.OrdinalIgnoreCase) >= 0;
        }
        
        private static bool IsBetaVersionString(string versionString)
        {
            return versionString?.IndexOf($"-{BetaBuildTypeName}.", System.StringComparison.OrdinalIgnoreCase) >= 0;
        }
        
        private static bool IsReleaseCandidateVersionString(string versionString)
        {
            return versionString?.IndexOf($"-{ReleaseCandidateBuildTypeName}.", System.StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static bool IsReleaseVersionString(string versionString)
        {
            return versionString?.IndexOf($"-{ReleaseBuildTypeName}.", System.StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
