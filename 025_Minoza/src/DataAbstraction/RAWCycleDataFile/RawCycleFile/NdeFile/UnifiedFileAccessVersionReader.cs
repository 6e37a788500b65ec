using System.Diagnostics.CodeAnalysis;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// Provides access to the NDE file version.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "New CycleSdk_NET for .NET 5 will use.")]
    public static class UnifiedFileAccessVersionReader
    {
        /// <summary>
        /// Gets the major version of the nde file format for writing.
        /// </summary>
        public const uint NdeFileVersionMajor = 3;

        /// <summary>
        /// Gets the minor version of the nde file format for writing.
        /// </summary>
        public const uint NdeFileVersionMinor = 1;

        /// <summary>
        /// Gets the revision version of the nde file format for writing.
        /// </summary>
        public const uint NdeFileVersionRevision = 0;

        /// <summary>
        /// Gets the nde file format version for writing. See the formal definition in DCN288.
        /// </summary>
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global", Justification = "New CycleSdk_NET for .NET5 might use.")]
        [SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "New CycleSdk_NET for .NET5 might use.")]
        public static readonly string NdeFileVersion = string.Format(
            "{0}.{1}.{2}",
            NdeFileVersionMajor,
            NdeFileVersionMinor,
            NdeFileVersionRevision);
    }
}
