using Minoza.Model.Probe.Persistence.Conventional;
using Minoza.Model.Probe.Persistence.PhasedArray;

namespace Minoza.Model.Probe
{
    /// <summary>
    /// Facade over the conventional and phased-array repositories with whole-library export, import
    /// and update.
    /// </summary>
    public interface IProbeDataSource
    {
        /// <summary>
        /// Contains the conventional (UT) probe repository.
        /// </summary>
        IConventionalProbeSource Conventional { get; }

        /// <summary>
        /// Contains the phased-array (PA) probe repository.
        /// </summary>
        IPhasedArrayProbeSource PhasedArray { get; }

        /// <summary>
        /// Export probe data.
        /// </summary>
        /// <param name="destinationPath">The export location.</param>
        /// <returns>Path to export file.</returns>
        string Export(string destinationPath);

        /// <summary>
        /// Import probe data.
        /// </summary>
        /// <param name="sourcePath">The import location.</param>
        /// <param name="merge">Merge the data into the current repositories.</param>
        void Import(string sourcePath, bool merge);

        /// <summary>
        /// Update probe data on local storage.
        /// </summary>
        void Update(); 
    }
}
