using System;
using BaseUtil.Net.Collections;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Encapsulation of gate list.
    /// </summary>
    public interface IGateCollection : IObservableReadOnlyDictionary<uint, IGate>
    {
        /// <summary>
        /// Notifies that gate change.
        /// </summary>
        event EventHandler GatesChanged;
    }
}
