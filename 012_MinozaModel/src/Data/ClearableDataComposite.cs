/*
 * A list of clearable items that is itself clearable; clearing it clears each item in list order.
 */
using System.Collections.Generic;
using Minoza.BusinessCore.Pipeline;

namespace Minoza.Model.Data
{
    internal class ClearableDataComposite : List<IClearableData>, IClearableData
    {
        public void ClearData()
        {
            foreach (IClearableData data in this)
            {
                data.ClearData();
            }
        }
    }
}
