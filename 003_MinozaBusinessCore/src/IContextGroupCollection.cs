/*
 * Observable map of context groups by id, where Swap replaces one group with another.
 */
using BaseUtil.Net.Collections;

namespace Minoza.BusinessCore
{
    public interface IContextGroupCollection : IObservableDictionary<uint,IContextGroup>
    {
        void Swap(IContextGroup sourceGroup, IContextGroup newGroup);
    }
}
