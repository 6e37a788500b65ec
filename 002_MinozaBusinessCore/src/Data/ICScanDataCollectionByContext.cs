using System.Collections.Generic;
using Minoza.BusinessCore.Pipeline;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// A ICScanDataCollectionByContext
    /// </summary>
	public interface ICScanDataCollectionByContext : IUltrasoundData
	{
        /// <summary>
        /// Gets a value to read at a given identifier.
        /// </summary>
        ICScanData this [CScanDataIdentifier key]
        {
            get;
        }

        /// <summary>
        /// Gets the total number of values
        /// </summary>
        int Count
        {
            // Number of keys; do not assume it equals TotalDataQuantity.
            get;
        }

        /// <summary>
        /// Gets the value keys
        /// </summary>
        IEnumerable<CScanDataIdentifier> Keys
        {
            get;
        }

        /// <summary>
        /// Gets the values
        /// </summary>
        IEnumerable<ICScanData> Values
        {
            get;
        }

        /// <summary>
        /// Gets the group ID
        /// </summary>
        int GroupDataID
        {
            // Same kind of ID as AScanSamples.GroupDataID.
            get;
        }

		/// <summary>
		/// The total data quantity in the collection
		/// </summary>
		int TotalDataQuantity { get;}
		
		/// <summary>
		/// Use ContainsKey to test a key before reading it through the indexer.
		/// </summary>
		bool ContainsKey(CScanDataIdentifier key);
        /// <summary>
        /// ElementAt takes a position from zero to Count minus one, not a key.
        /// </summary>
        ICScanData ElementAt(int index);

        /// <summary>
        /// Copy CScanDataCollection to a desitination array.
        /// </summary>
        void CopyTo(CScanData[] destination, int destinationOffset);
    }
}
