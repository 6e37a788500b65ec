using System;

using BaseUtil.Net.Collections;

using Minoza.Model.Layout.Gate;

namespace Minoza.BusinessCore
{
    // Interface for reporting to the BC inteface that the Gate Information has been saved and can be stored in history
    public interface IGateCollection : IObservableReadOnlyDictionary<uint, IGate>
    {
        /// <summary>
        /// Lets observers know the gate information was saved and can be stored in history.
        /// </summary>
        event EventHandler GatesChanged;
    }
}
