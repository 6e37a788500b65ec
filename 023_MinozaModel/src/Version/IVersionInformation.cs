// ReSharper disable InconsistentNaming

namespace Minoza.Model.Version
{
    /// <summary>
    /// Interface for a set of UIC and version information.
    /// </summary>
    public interface IVersionInformation
    {
        #region Properties

        /// <summary>
        /// Gets the version of the product required.
        /// </summary>
        RawVersionInfo RawVersion
        {
            get;
        }

        /// <summary>
        /// Gets the full software version.
        /// </summary>
        string FullSoftwareVersion
        {
            // FullSoftwareVersion and DisplayableSoftwareVersion can differ, so use the full form
            // for comparisons and the displayable one for UI.
            get;
        }

        /// <summary>
        /// Gets the version to display.
        /// </summary>
        string DisplayableSoftwareVersion
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the software version is the development version (an alpha version built on
        /// a development workstation for internal evaluation).
        /// </summary>
        bool IsDevelopmentVersion
        {
            // The release flags describe separate build kinds, so test the specific flag instead
            // of assuming they are ordered.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the software version is an alpha release version (an alpha version built
        /// on the official build environment for RVT). No specific application requirement should rely on this
        /// property.
        /// </summary>
        bool IsAlphaVersion
        {
            // Per the contract above, no application behaviour should depend on this flag.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the software version is a beta release version (a beta version suitable
        /// for RandD collaborators).
        /// </summary>
        bool IsBetaVersion
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the software version is a release candidate release version (a
        /// pre-release suitable for RVT- like or beta collaborators).
        /// </summary>
        bool IsReleaseCandidateVersion
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the software version is a stable release version (a version suitable for
        /// RVT or OCM customers).
        /// </summary>
        bool IsStableVersion
        {
            get;
        }
        #endregion
    }
}
