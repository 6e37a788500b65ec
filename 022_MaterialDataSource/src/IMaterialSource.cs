namespace MaterialDataSource
{
    using System;
    using System.Collections.Generic;
    using Minoza.BusinessCore.Specimen;

    /// <summary>
    /// Access materials.
    /// </summary>
    public interface IMaterialSource
    {
        /// <summary>
        /// Get a list of keys.
        /// </summary>
        /// <returns>List of keys.</returns>
        IEnumerable<string> GetKeys();

        /// <summary>
        /// Determines if the source contains a key.
        /// </summary>
        /// <param name="key">Key to check for.</param>
        /// <returns>True if a material with that key exists. Otherwise, false.</returns>
        bool Contains(string key);

        /// <summary>
        /// Gets the value by its key.
        /// </summary>
        /// <param name="key">Key of value.</param>
        /// <param name="item">Found value contained in internal properties.</param>
        /// <param name="error">Error message if any.</param>
        /// <returns>True if item was successfully found. Other wise false.</returns>
        bool TryGet(string key, out Tuple<Material, string> item, out string error);
    }
}
