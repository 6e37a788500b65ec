using System.Collections.Generic;

namespace Minoza.Model.Probe.Persistence
{
    /// <summary>
    /// Represents a contract to access a collection of probe description.
    /// </summary>
    /// <typeparam name="T">Entity type in source to access.</typeparam>
    public interface IProbeSource<T>
    {
        /// <summary>
        /// True if the current source allow the update of underlying definitions. False if
        /// the underlying source is fixed and cannot be edited.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Get available probe series.
        /// </summary>
        /// <returns>Returns current series definitions.</returns>
        IEnumerable<string> GetSeries();

        /// <summary>
        /// Identifiers across all series.
        /// </summary>
        IEnumerable<ProbeIdentifier> GetIdentifiers();

        /// <summary>
        /// Identifiers restricted to one series; the parameter name spelling is kept as is.
        /// </summary>
        IEnumerable<ProbeIdentifier> GetIdentifiers(string serie);        

        /// <summary>
        /// Check if the probe with specified identifier exists in the system.
        /// </summary>
        /// <param name="identifier">The identifier to check.</param>
        /// <returns>True if the identifier exists, false if the probe is not found.</returns>
        bool Contains(ProbeIdentifier identifier);

        /// <summary>
        /// Check if the probe exists in the system.
        /// </summary>
        /// <param name="item">the probe definition to check.</param>
        /// <returns>True if the identifier exists, false if the probe is not found.</returns>
        bool Contains(T item, bool compareContent = false);

        /// <summary>
        /// Try to get a probe using specified identifier and provide an error message if failure.
        /// </summary>
        /// <param name="identifier">The identifier to fetch.</param>
        /// <param name="item">The fetched probe.</param>
        /// <param name="error">Possibly returned error.</param>
        /// <returns>True if a probe was successfully fetched, false otherwise.</returns>
        bool TryGet(ProbeIdentifier identifier, out T item, out string error);

        /// <summary>
        /// Add a new probe in the system.
        /// </summary>
        /// <param name="item">The probe to add.</param>
        /// <param name="overwrite">Optional. If true, overwrite the existing probe if found.</param>
        void Add(T item, bool overwrite = false);

        /// <summary>
        /// Remove a probe using the specified identifier.
        /// </summary>
        /// <param name="identifier">The identifier to remove.</param>
        void Remove(ProbeIdentifier identifier);


        /// <summary>
        /// Remove a probe item.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        void Remove(T item);

        /// <summary>
        /// Replace the specified item definition by the actual one.
        /// </summary>
        /// <param name="item">The item to replace.</param>
        void Replace(T item);

        /// <summary>
        /// Export all data to the specified path.
        /// </summary>
        /// <param name="toFolder">The destination folder.</param>
        void Export(string toFolder);

        /// <summary>
        /// Import all data from the specified path.
        /// </summary>
        /// <param name="fromFolder">The source folder.</param>
        void Import(string fromFolder, bool overwrite);

        /// <summary>
        /// Update probe data on local storage.
        /// </summary>
        void Update();
    }
}
