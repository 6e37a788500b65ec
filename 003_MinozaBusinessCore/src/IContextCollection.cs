/*
 * Read-only, observable map of contexts keyed by uint id, also exposing the first and last context
 * ids.
 */
using System.Collections.Generic;

using BaseUtil.Net.Collections;

namespace Minoza.BusinessCore
{
    public interface IContextCollection : IObservableReadOnlyDictionary<uint, IContext>, IReadOnlyDictionary<uint, IContext>
    {
        uint FirstContextId { get; }
        uint LastContextId { get; }
    }
}
