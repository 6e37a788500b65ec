namespace Minoza.Model.Version
{
    /// <summary>
    /// Offers method or property to determine the current software version.
    /// </summary>
    public interface IVersionHelper
    {
        /// <summary>
        /// Gets a value indicating whether the software version is a development version.
        /// </summary>
        bool IsDevelopmentVersion { get; }

        /// <summary>
        /// Gets a value indicating whether the software version is a Alpha version.
        /// </summary>
        bool IsAlphaVersion { get; }

        /// <summary>
        /// Gets a value indicating whether the software version is a Beta version.
        /// </summary>
        bool IsBetaVersion { get; }

        /// <summary>
        /// Gets a value indicating whether the software version is a release candidate version.
        /// </summary>
        bool IsReleaseCandidateVersion { get; }

        /// <summary>
        /// Gets a value indicating whether the software version is a stable version.
        /// </summary>
        bool IsStableVersion { get; }
    }
}
