/*
 * Clears each contained component in list order, so a single ClearData call resets every
 * registered element, and an empty list does nothing.
 */
using System.Collections.Generic;


namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    /// List of clearable data componenents
    /// </summary>
    internal class DataClearableComposite : List<IDataClearable>, IDataClearable
    {
        public void ClearData()
        {
            foreach (IDataClearable dataClearable in this)
            {
                dataClearable.ClearData();
            }
        }
    }
}
