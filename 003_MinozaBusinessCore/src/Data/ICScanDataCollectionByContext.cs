using System.Collections.Generic;
using Minoza.BusinessCore.Pipeline;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Gate measurements of one context, keyed by identifier.
    /// </summary>
    public interface ICScanDataCollectionByContext : IUltrasoundData
    {
        ICScanData this[CScanDataIdentifier key] { get; }
        int Count { get; }
        IEnumerable<CScanDataIdentifier> Keys { get; }
        IEnumerable<ICScanData> Values { get; }
        int GroupDataID { get; }

        bool ContainsKey(CScanDataIdentifier key);

        ICScanData ElementAt(int index);

        /// <summary>
        /// Returns the sum of the number of data points in each contained cscandata.
        /// </summary>
        int TotalDataQuantity { get; }

        /// <summary>
        /// Writes Count items starting at destinationOffset, so the array needs room for them.
        /// </summary>
        void CopyTo(CScanData[] destination, int destinationOffset);
    }
}
