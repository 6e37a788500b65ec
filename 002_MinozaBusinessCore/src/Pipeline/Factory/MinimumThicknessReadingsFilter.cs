/*
 * Splits data selections into two new dictionaries by IsMinimumThickness: one keeps only
 * minimum-thickness readings and the other drops them. Keys and values are copied as they are, and
 * the two results together hold every input entry exactly once.
 */
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Pipeline.Factory
{
    internal class MinimumThicknessReadingsFilter
    {
        internal static Dictionary<CScanDataIdentifier, DataSelection> SelectOnlyMinimumThicknessReadings(IReadOnlyDictionary<CScanDataIdentifier, DataSelection> dataSelections)
        {
            return dataSelections
                .Where(kvp => kvp.Value.IsMinimumThickness)
                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        internal static Dictionary<CScanDataIdentifier, DataSelection> FilterOutMinimumThicknessReadings(IReadOnlyDictionary<CScanDataIdentifier, DataSelection> dataSelections)
        {
            return dataSelections
                .Where(kvp => !kvp.Value.IsMinimumThickness)
                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }
    }
}
