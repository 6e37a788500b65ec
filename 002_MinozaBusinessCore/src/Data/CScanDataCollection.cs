/*
 * Holds C-scan data bunched by context; cloning copies each bunch through its own Clone, and the
 * missed flag is pushed down to every bunch in list order.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
    internal class CScanDataCollection : List<BunchedCScanDataCollectionByContext>
    {
        public CScanDataCollection Clone()
        {
            var clone = new CScanDataCollection();

            foreach (BunchedCScanDataCollectionByContext collection in this)
            {
                clone.Add(collection.Clone());
            }

            return clone;
        }

		public void SetMissedStatus(bool value)
		{
			foreach (BunchedCScanDataCollectionByContext collection in this)
			{
				collection.SetMissedStatus(value);
			}
		}
    }
}
