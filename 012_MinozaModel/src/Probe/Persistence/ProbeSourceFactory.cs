using System.Collections.Generic;
using System.IO;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Probe.Persistence.Conventional;
using Minoza.Model.Probe.Persistence.PhasedArray;

namespace Minoza.Model.Probe.Persistence
{
    /// <summary>
    /// Builds probe sources; a blank or missing folder yields a NullProbeSource instead of
    /// throwing.
    /// </summary>
    public static class ProbeSourceFactory
    {
        /// <summary>
        /// Read-only catalogues accept the factory file formats; writable ones use the user
        /// formats. The second entry in each array is the dual extension for phased array sources.
        /// </summary>
        private static readonly string[] PhasedArrayFactoryTransducerFileExtensions =
            {ProbeWedge.IO.PhasedArrayProbe.Extension, ".xpdpv2", ProbeWedge.IO.PhasedArraySingleMatrixProbe.Extension};

        private static readonly string[] PhasedArrayUserTransducerFileExtensions =
            {ProbeWedge.IO.PhasedArrayProbe.Extension, ".xpdpv3"};

        private static readonly string[] PhasedArrayFactoryWedgeFileExtensions =
            {ProbeWedge.IO.PhasedArrayWedge.Extension, ".xpdw"};

        private static readonly string[] PhasedArrayUserWedgeFileExtensions =
            {ProbeWedge.IO.PhasedArrayWedge.Extension, ".xpdwv2"};

        private static readonly string[] ConventionalTransducerFileExtensions = {ProbeWedge.IO.ConventionalProbe.Extension};

        private static readonly string[] ConventionalWedgeFileExtensions = {ProbeWedge.IO.ConventionalWedge.Extension};

        /// <summary>
        /// Factory method to create a PhasedArray Transducer database accessor.
        /// </summary>
        /// <param name="path">Path to folder containing databases.</param>
        /// <param name="isReadOnly">Flag for read-only database access.</param>
        /// <returns>PhasedArrayProbe accessor.</returns>
        public static IProbeSource<PhasedArrayProbe> CreatePhasedArrayTransducerSource(string path, bool isReadOnly)
        {
            var phasedArrayExtensions = isReadOnly ? PhasedArrayFactoryTransducerFileExtensions : PhasedArrayUserTransducerFileExtensions;
            return CreatePhasedArraySource(path, isReadOnly, phasedArrayExtensions, new PhasedArrayProbeXmlAccessor());
        }

        /// <summary>
        /// Factory method to create a PhasedArray Wedge database accessor.
        /// </summary>
        /// <param name="path">Path to folder containing databases.</param>
        /// <param name="isReadOnly">Flag for read-only database access.</param>
        /// <returns>PhasedArrayProbe accessor.</returns>
        public static IProbeSource<PhasedArrayProbe> CreatePhasedArrayWedgeSource(string path, bool isReadOnly)
        {
            var phasedArrayExtensions = isReadOnly ? PhasedArrayFactoryWedgeFileExtensions : PhasedArrayUserWedgeFileExtensions;
            return CreatePhasedArraySource(path, isReadOnly, phasedArrayExtensions, new PhasedArrayWedgeXMLAccessor());
        }

        /// <summary>
        /// Factory method to create a Conventional Transducer database accessor.
        /// </summary>
        /// <param name="path">Path to folder containing databases.</param>
        /// <param name="isReadOnly">Flag for read-only database access.</param>
        /// <returns>ConventionalProbe accessor.</returns>
        public static IProbeSource<ConventionalProbe> CreateConventionalTransducerSource(string path, bool isReadOnly)
        {
            return CreateConventionalSource(path, isReadOnly, ConventionalTransducerFileExtensions, new ConventionalProbeXmlAccessor());
        }

        /// <summary>
        /// Factory method to create a Conventional Wedge database accessor.
        /// </summary>
        /// <param name="path">Path to folder containing databases.</param>
        /// <param name="isReadOnly">Flag for read-only database access.</param>
        /// <returns>ConventionalProbe accessor.</returns>
        public static IProbeSource<ConventionalProbe> CreateConventionalWedgeSource(string path, bool isReadOnly)
        {
            return CreateConventionalSource(path, isReadOnly, ConventionalWedgeFileExtensions, new ConventionalWedgeXmlAccessor());
        }

        #region Factory implementation

        private static IProbeSource<ConventionalProbe> CreateConventionalSource(string path,
            bool isReadOnly, IEnumerable<string> extensions, ITypeAccessor<ConventionalProbe> typeAccessor)
        {
            if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
            {
                return new NullProbeSource<ConventionalProbe>();
            }

            // Conventional sources pass index 0, so dual items are written with the same single
            // extension.
            var accessor = new DataBaseAccessor<ConventionalProbe>(path, extensions, 0, isReadOnly, typeAccessor);
            return accessor;
        }

        private static IProbeSource<PhasedArrayProbe> CreatePhasedArraySource(string path,
            bool isReadOnly, IEnumerable<string> extensions, ITypeAccessor<PhasedArrayProbe> typeAccessor)
        {
            if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
            {
                return new NullProbeSource<PhasedArrayProbe>();
            }

            // Index 1 selects the second extension for dual items; every phased array array here
            // holds at least two entries.
            var accessor = new DataBaseAccessor<PhasedArrayProbe>(path, extensions, 1, isReadOnly, typeAccessor);
            return accessor;
        }
        #endregion
    }
}
