namespace Minoza.Model.Version
{
    /// <summary>
    /// Model of information about software version.
    /// </summary>
    public class VersionInfo
    {
        /// <summary>
        /// Software Major version.
        /// </summary>
        public int MajorVersion { get; set; }

        /// <summary>
        /// Software Minor version.
        /// </summary>
        public int MinorVersion { get; set; }

        /// <summary>
        /// Software Build version.
        /// </summary>
        public int BuildVersion { get; set; }

        /// <summary>
        /// Software Revision version.
        /// </summary>
        public int RevisionVersion { get; set; }

        /// <summary>
        /// Software version String.
        /// </summary>
        public string FullSoftwareVersion { get; set; }

        /// <summary>
        /// Forming major, minor, build and revision version.
        /// </summary>
        /// <returns>Return the full version as a string.</returns>
        public override string ToString()
        {
            return string.Format("{0}.", this.MajorVersion) + string.Format("{0}.", this.MinorVersion) + string.Format("{0}.", this.BuildVersion) + string.Format("{0}", this.RevisionVersion);
        }
    }
}
